/// <summary>
/// A serializable group of six strings, stored and edited together in Unity.
/// </summary>
[System.Serializable]
public class FaceModifierSteps 
{

    public string defaultText;
    public string mouthText;
    public string leftEyeText;
    public string rightEyeText;
    public string chooseAnAlbumText;
    public string pickYourPhoto;

}
