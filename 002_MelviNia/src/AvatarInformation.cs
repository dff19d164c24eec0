using GameData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Model class, that represents the user's logical avatar. 
/// </summary>
[System.Serializable]
public class AvatarInformation : BaseContainer
{
    /// <summary>
    /// Container's for the jsonMember skinurl, this member contains the path to an avatar's facebook image.
    /// Use this member to download the image.
    /// </summary>
    private const string FACE_URL_HASHTABLE_KEY = "skinurl";

    /// <summary>
    /// Container's for the jsonMember skincolor, this avatar's skin color.
    /// </summary>
    private const string SKIN_COLOR_HASHTABLE_KEY = "skincolor";

    /// <summary>
    /// The avatar's database id, was database is the unique identifier
    /// </summary>
    public string ID = "-1";
    /// <summary>
    /// The avatar's fbId
    /// </summary>
    public string facebookId = "-1";

    /// <summary>
    /// The avatar's gender
    /// </summary>
    public GenderType Gender = GenderType.Female;

    /// <summary>
    /// The path to the avatar's face image.
    /// </summary>
    public string FaceURL;

    /// <summary>
    /// The avatar's skin color.
    /// </summary>
    public Color skinColor = new Color();

    /// <summary>
    /// Contains the information about all active products for this avatar.
    /// </summary>
    public ActiveProducts Products = new ActiveProducts();

    /// <summary>
    /// Contains the height and weight information about the avatar
    /// </summary>
    public AvatarSize Size = new AvatarSize();

    /// <summary>
    /// Contains the avatar's level information.
    /// </summary>
    public LevelInformation Level = new LevelInformation();

    /// <summary>
    /// Is this avatar active or not (if it's not active we probably should not instantiate it in the scene)
    /// </summary>
    public bool isActive = false;

    /// <summary>
    /// Store the stats of the avatar
    /// </summary>
    public List<StatConfig> stats = new List<StatConfig>();

    #region ChangeAvatar

    /// <summary>
    /// Changes the avatar's info without using a hashtable fom the server.
    /// </summary>
    /// <param name="data">The data object with all needed changes.</param>
    public void ChangeFace( AvatarFaceChangeData data )
    {
        // The head bundle is always replaced; an empty face URL (a reset) leaves no custom face.
        this.Products.Head.asset = data.headAssetBundle;
        this.FaceURL = string.IsNullOrEmpty( data.faceUrl ) ? null : data.faceUrl;

        // The skin color is always overwritten, even when the face URL is kept.
        this.skinColor = data.skinColor;
    }

    #endregion ChangeAvatar

    #region Constructors

    public AvatarInformation()
    {
    }

    /// <summary>
    /// Products, Size and Level are rebuilt through their copy constructors, so the copy shares
    /// none of them with the source. isActive and stats are not copied and keep their defaults
    /// (false, empty list).
    /// </summary>
    public AvatarInformation( AvatarInformation copy )
    {
        this.ID = copy.ID;
        this.facebookId = copy.facebookId;
        this.Gender = copy.Gender;
        this.FaceURL = copy.FaceURL;
        this.skinColor = copy.skinColor;
        this.Products = new ActiveProducts(copy.Products );
        this.Size = new AvatarSize( copy.Size );
        this.Level = new LevelInformation( copy.Level );
    }

    #endregion Constructors

    #region Functionality

    /// <summary>
    /// Loads the avatar container from a hashtable received from the server.
    /// </summary>
    /// <param name="table">The hashtable with all needed information</param>
    public override void LoadFromHashtable( Hashtable table )
    {
        // Missing sections fall back to an empty Hashtable, so each sub-loader applies its own
        // defaults instead of failing. Basic info is read first, and the face last.
        this.GetBasicInfo( table );
        this.Products.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, "products", new Hashtable() ) );
        this.Level.LoadFromHashtable( (Hashtable)Helpers.ReturnHashtableValue( table, "level", new Hashtable() ) );
        this.SetFace( table );
    }

    /// <summary>
    /// Reads basic information from the server.
    /// </summary>
    /// <param name="table">A hashtable received from the server with all needed information</param>
    private void GetBasicInfo( Hashtable table )
    {
        // A missing "brainzid" gives "-1", but a missing "snuid" gives an empty string rather than
        // the field's "-1".
        this.ID = (string)Helpers.ReturnHashtableValue( table, "brainzid", "-1" );
        this.facebookId = (string)Helpers.ReturnHashtableValue( table, "snuid", string.Empty );
        // Server numbers arrive boxed as double, and the (double) cast is an unbox, so a value
        // boxed as int would throw. A missing height or width gives 0.75, not AvatarSize's own
        // defaults.
        this.Size.Height = (float)((double)Helpers.ReturnHashtableValue( table, "height", 0.75d ));
        this.Size.Size = (float)((double)Helpers.ReturnHashtableValue( table, "width", 0.75d ));
        // Only the exact string "male" maps to enum value 0. Any other text, including "Male",
        // maps to 1. A missing key counts as "male".
        this.Gender = (GenderType)(((string)Helpers.ReturnHashtableValue( table, "gender", "male" ) == "male") ? 0 : 1);
    }

    /// <summary>
    /// Sets custom info about the face (the face url and the skin color)
    /// </summary>
    /// <param name="table">Hashtable received from server with all needed information</param>
    private void SetFace( Hashtable table )
    {
        // Both keys must be present. If either is missing, FaceURL keeps its previous value and
        // the skin color is reset to white.
        if ( table.ContainsKey( FACE_URL_HASHTABLE_KEY ) && table.ContainsKey( SKIN_COLOR_HASHTABLE_KEY ) )
        {
            this.FaceURL = (string)Helpers.ReturnHashtableValue( table, FACE_URL_HASHTABLE_KEY, "(NoFace)" );
            this.skinColor = Helpers.ConvertHashtableIntoColor( (Hashtable)Helpers.ReturnHashtableValue( table, SKIN_COLOR_HASHTABLE_KEY, new Hashtable() ) );
        }
        else
        {
            this.skinColor = Color.white;
        }

    }

    /// <summary>
    /// Temporary function
    /// </summary>
    void AddStats()
    {
        this.stats.Clear();
    }

    #endregion Functionality
}
