using UnityEngine;

/// <summary>
/// Implements the behavior for resetting the story mode progress to the beginning.
/// </summary>
public class ResetStoryProgressService : ServiceBase
{
    #region Private Constant Fields
    /// <summary>
    /// The string service call.
    /// </summary>
    private const string SERVICE_CALL_STRING = "c=Dev&f=ResetStoryProgress&p=";
    #endregion

    #region Public Ctors
    /// <summary>
    /// Initializes a new instance of the ResetStoryProgressService class.
    /// </summary>
    public ResetStoryProgressService()
        : base()
    {
    }

    /// <summary>
    /// Initializes a new instance of the ResetStoryProgressService class.
    /// </summary>
    /// <param name="_debugMode">The debug mode.</param> 
    public ResetStoryProgressService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Sends only the user id. No reply is parsed and no local state is changed by this class.
    /// </summary>
    public void StartService(MonoBehaviour caller)
    {
        RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
    }
    #endregion
}
