/*
 * Prompt suggesting the player connect a social network account. The panel is hidden in Awake and
 * brought in half a second after Start. Start also fills the texts from localization keys and
 * records in LocalStorage that the suggestion was shown. Connecting, choosing later or closing all
 * end by destroying the object, after any connection attempt's events are unhooked.
 */
using UnityEngine;
using System.Collections;

public class SuggestConnectToFB : MonoBehaviour
{
    public string signInTextKey;
    public string laterTextKey;
    public string suggestionTitleTextKey;
    public string suggestionTextKey;

    public UIPanel panel;
    public SpriteText title;
    public SpriteText message;
    public UISSSButton closeButton;
    public UISSSButton connectToSNBtn;
    public UISSSButton continueWithoutSNConnection;
    
    private ConnectToFacebookHelper connection;

    private void Awake()
    {
        this.panel.Dismiss();
    }

    // Use this for initialization
    private void Start()
    {
        this.connectToSNBtn.spriteText.Text = Language.Get(this.signInTextKey);
        this.continueWithoutSNConnection.spriteText.Text = Language.Get(this.laterTextKey);
        this.message.Text = Language.Get(this.suggestionTextKey);
        this.title.Text = Language.Get(this.suggestionTitleTextKey);

        this.connectToSNBtn.OnPressDelegate = this.OnConnect;
        this.continueWithoutSNConnection.OnPressDelegate = this.OnContinue;
        this.closeButton.OnPressDelegate = this.OnContinue;
                
        LocalStorage.SetSuggestedSNConnectionShowed();

        // Started by name, so the string must match the coroutine method's name.
        base.StartCoroutine("BringInMessage");
    }

    private IEnumerator BringInMessage () {

        yield return new WaitForSeconds(0.5f);

        this.panel.BringIn();
        
    }
    
    private void OnConnect()
    {
        // A fresh helper is made for each attempt, and both success and failure remove the prompt.
        this.connection = new ConnectToFacebookHelper();
        this.connection.SucceededEvent += this.OnConnectionToFacebookSucceeded;
        this.connection.FailedEvent += this.OnConnectionToFacebookFailed;
        this.connection.Connect(this);
    }

    private void OnConnectionToFacebookSucceeded()
    {
        this.connection.SucceededEvent -= this.OnConnectionToFacebookSucceeded;
        this.connection.FailedEvent -= this.OnConnectionToFacebookFailed;

        this.RemoveObject();
    }

    private void OnConnectionToFacebookFailed(string error)
    {
        this.connection.SucceededEvent -= this.OnConnectionToFacebookSucceeded;
        this.connection.FailedEvent -= this.OnConnectionToFacebookFailed;
        this.RemoveObject();
    }

    private void OnContinue()
    {
        this.RemoveObject();
    }

    private void RemoveObject()
    {
        // Press delegates are cleared because Destroy takes effect at the end of the frame, so
        // later presses in that frame do nothing.
        this.connectToSNBtn.OnPressDelegate = null;
        this.continueWithoutSNConnection.OnPressDelegate = null;

        Destroy(this.gameObject);        
    }
}
