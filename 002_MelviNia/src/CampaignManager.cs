/*
 * Fetches a list of augmented-reality campaigns from a server and caches each campaign's tracker
 * file, reference images, maps and logo under the persistent data folder. It also manages the AR
 * screen and reward redemption. Initialize runs as a coroutine on Awake and again on each resume
 * outside the editor. It rebuilds campaigns as an ArrayList of Hashtables decoded from JSON,
 * adding derived keys such as trackers, cooldown_time and loaded. ActivateAR selects a campaign by
 * index and swaps the main menu for the AR content, RedeemCurrency posts the redemption for that
 * campaign, and DestroyAR restores the menu; currentCampaign is the state linking these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using MelviNia;

public class CampaignManager : MonoBehaviour {
	
	/// <summary>
	/// Each entry is a Hashtable from the campaign JSON; Initialize replaces the whole list on
	/// every successful run.
	/// </summary>
	public ArrayList campaigns;
	/// <summary>
	/// Index into campaigns for the open AR view. DestroyAR sets it to -1, so ActivateAR must set
	/// it again before RedeemCurrency can look up a campaign.
	/// </summary>
	public int currentCampaign;
	public string applicationSignature = "YOUR_APPLICATION_SIGNATURE";
	public GameObject content;
	public UIButtonMash closeButton;
	public SpriteText label;
	public int AugmentedTime = 5;
	
	public GameObject MetaioSDKPrefab;
	public GameObject MetaioTrackerPrefab;
	public GameObject MainCamera;
	public GameObject AugmentedPrefab;
	public GameObject TrackersGameObject;

	public static CampaignManager Instance { get; private set; }

    /// <summary>
    /// Receives the receipt string after a successful redemption.
    /// </summary>
    public Action<string> OnScanComplete;
	
	private void Awake() 
	{
		// Only the first instance sets the singleton, the empty list and the close handler, but
		// every instance starts Initialize below.
		if(Instance == null)
		{
			Instance = this ;
			campaigns = new ArrayList();
			content.SetActive(false);
			
			closeButton.OnPressDelegate = DestroyAR;
		}

        StartCoroutine(Initialize());
    }

    void OnApplicationPause(bool _paused)
    {
        if (!_paused && !Application.isEditor)
        {
            StartCoroutine(Initialize());
        }
    }

	public IEnumerator Initialize () 
	{
        string bundleId = IAPManager.Instance.Prefix;
        // Drops the last character of the prefix: a 12-character prefix yields its first 11. An
        // empty prefix makes Substring throw.
        string bundle = bundleId.Substring(0, bundleId.Length - 1 );
		WWWForm form = new WWWForm();
		form.AddField("app", bundle );
		form.AddField("user", GlobalParams.Instance.UserID);
		string campaignsURL = GlobalParams.Instance.CampaignsURL;
		WWW www = new WWW(campaignsURL + "/campaigns.php", form);
		yield return www;
		
		if(null == www.error)
        {	
			
			// File.Exists is false for a directory, so this runs each time; CreateDirectory does
			// nothing when the folder already exists.
			if(!File.Exists(Application.persistentDataPath + "/campaigns"))
    			Directory.CreateDirectory(Application.persistentDataPath + "/campaigns");
				
			// The cast throws if the JSON top level is not an array; the null check only catches
			// text that cannot be decoded.
			campaigns = (ArrayList)MiniJSON.jsonDecode(www.text);
			if(campaigns == null)
			{
				print ("Error Parsing JSON");
				yield break;
			}
			
			foreach(Hashtable campaign in campaigns)
			{
				string campaignPath = Application.persistentDataPath + "/campaigns/" + campaign["name"];
				
				// Skips a campaign whose name or tracker file resolves outside its parent folder,
				// for example a name of "../x".
				if(!IsInsideFolder(Application.persistentDataPath + "/campaigns", campaignPath) || !IsInsideFolder(campaignPath, campaignPath + "/" + campaign["tracker"]))
				{
					UnityLogger.LogS("Invalid Campaign Path: " + campaign["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
					continue;
				}
				
				UnityLogger.LogS("Downloading Campaign Tracker: " + campaign["name"] + " to " + campaignPath, MelviNia.Config.SupressedLogConfigKey.Campaigns);
				
				if(!File.Exists(campaignPath))
					Directory.CreateDirectory(campaignPath);
				
				www = new WWW(campaignsURL + "/campaigns/" + campaign["name"] + "/" + campaign["tracker"]);
				yield return www;
				
				if(null == www.error)
                {	
					UnityLogger.LogS("Parsing Campaign Tracker: " + campaign["name"] + " to " + campaignPath, MelviNia.Config.SupressedLogConfigKey.Campaigns);
					// The tracker file is stored raw, then parsed as XML from the same response.
					File.WriteAllBytes(campaignPath + "/" + campaign["tracker"], www.bytes);
					
					XMLParser parser = new XMLParser();
					
					XMLNode xml = (XMLNode)parser.Parse(www.text);
					// The path walks the first TrackingData and Sensors elements down to every
					// Sensor node.
					XMLNodeList sensors = xml.GetNodeList("TrackingData>0>Sensors>0>Sensor");
					
					if(sensors != null)
					{
						foreach(XMLNode sensor in sensors)
						{
							XMLNodeList cosses = sensor.GetNodeList("SensorCOS");
							
							if(cosses != null)
							{
								ArrayList trackers = new ArrayList();
								// Each sensor with SensorCOS entries replaces this list, so with
								// several such sensors only the last one's trackers remain.
								campaign["trackers"] = trackers;
								
								foreach(XMLNode cos in cosses)
								{
									Hashtable tracker = new Hashtable();
									tracker["tracker-id"] = cos.GetValue("SensorCosID>0>_text");
									tracker["tracker-image"] = cos.GetValue("Parameters>0>ReferenceImage>0>_text");
									tracker["tracker-width"] = cos.GetValue("Parameters>0>ReferenceImage>0>@widthMM");
									tracker["tracker-height"] = cos.GetValue("Parameters>0>ReferenceImage>0>@heightMM");
									tracker["tracker-depth"] = cos.GetValue("Parameters>0>ReferenceImage>0>@depthMM");
									tracker["tracker-map"] = cos.GetValue("Parameters>0>Map>0>_text");
									
									// The tracker is kept even when its image or map cannot be
									// fetched below.
									trackers.Add(tracker);
									
									//tracker images
									if(tracker["tracker-image"] != null && IsInsideFolder(campaignPath, campaignPath + "/" + tracker["tracker-image"]))
									{
										// A file already on disk is never downloaded again, so a
										// changed file served under the same name keeps its cached
										// copy.
										if(!File.Exists(campaignPath + "/" + tracker["tracker-image"] ))
										{
											UnityLogger.LogS("Downloading Campaign Tracker Image: " + campaign["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
											string trackerUrl = campaignsURL + "/campaigns/" + campaign["name"] + "/" + tracker["tracker-image"];
											
											www = new WWW(trackerUrl);
											yield return www;
											
											if(null == www.error)
            								{	
												File.WriteAllBytes(campaignPath + "/" + tracker["tracker-image"], www.bytes);
												UnityLogger.LogS("Saved Tracker Image: " + campaignPath + "/" + tracker["tracker-image"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
											}
											else
											{
												UnityLogger.LogS("Error Downloading Tracker Image " + campaign["name"] + ": " + www.error, MelviNia.Config.SupressedLogConfigKey.Campaigns);
											}
										}
										else
										{
											UnityLogger.LogS("Tracker Image Already Exists: " + campaignPath + "/" + tracker["tracker-image"] , MelviNia.Config.SupressedLogConfigKey.Campaigns);
										}
									}
									else
									{
										UnityLogger.LogS("Tracker Image Unavailable", MelviNia.Config.SupressedLogConfigKey.Campaigns);
									}
									
									//tracker maps
									if(tracker["tracker-map"] != null && IsInsideFolder(campaignPath, campaignPath + "/" + tracker["tracker-map"]))
									{
										// Same cache rule as the image: an existing map file is
										// left untouched.
										if(!File.Exists(campaignPath + "/" + tracker["tracker-map"] ))
										{
											UnityLogger.LogS("Downloading Campaign Tracker Map: " + campaign["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
											string trackerUrl = campaignsURL + "/campaigns/" + campaign["name"] + "/" + tracker["tracker-map"];
											
											www = new WWW(trackerUrl);
											yield return www;
											
											if(null == www.error)
            								{	
												File.WriteAllBytes(campaignPath + "/" + tracker["tracker-map"], www.bytes);
												UnityLogger.LogS("Saved Tracker Map: " + campaignPath + "/" + tracker["tracker-map"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
											}
											else
											{
												UnityLogger.LogS("Error Downloading Tracker Map " + campaign["name"] + ": " + www.error, MelviNia.Config.SupressedLogConfigKey.Campaigns);
											}
										}
										else
										{
											UnityLogger.LogS("Tracker Map Already Exists: " + campaignPath + "/" + tracker["tracker-map"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
										}
									}
									else
									{
										UnityLogger.LogS("Tracker Map Unavailable" , MelviNia.Config.SupressedLogConfigKey.Campaigns);
									}
								}
								
								//logo texture
								if(!IsInsideFolder(campaignPath, campaignPath + "/" + campaign["logo_texture"]))
								{
									UnityLogger.LogS("Logo Texture Unavailable: " + campaign["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
								}
								else if(!File.Exists(campaignPath + "/" + campaign["logo_texture"] ))
								{
									UnityLogger.LogS("Downloading Campaign Logo Texture: " + campaign["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
									
									www = new WWW(campaignsURL + "/campaigns/" + campaign["name"] + "/" + campaign["logo_texture"]);
									yield return www;
									if(null == www.error)
            						{
										File.WriteAllBytes(campaignPath + "/" + campaign["logo_texture"], www.bytes);
										UnityLogger.LogS("Saved Logo Texture: " + campaignPath + "/" + campaign["logo_texture"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
									}
									else
									{
										UnityLogger.LogS("Error Downloading Logo Texture " + campaign["name"] + ": " + www.error, MelviNia.Config.SupressedLogConfigKey.Campaigns);
									}
								}
								else
								{
									UnityLogger.LogS("Tracker Image Already Exists: " + campaignPath + "/" + campaign["logo_texture"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
								}
			
								//set campaign cooldown
								UnityLogger.LogS("Setting Campaign Cooldown: " + campaign["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
								// time_left is in seconds: "3600" makes the campaign available one
								// hour from now, and a missing value makes it available at once. A
								// non-numeric value throws and ends the coroutine.
								if(campaign["time_left"] != null )
								{
									campaign["cooldown_time"] = DateTime.Now.AddSeconds( double.Parse( campaign["time_left"].ToString() ) );
								}
								else
								{
									campaign["cooldown_time"] = DateTime.Now;
								}
								
								// Set only after a sensor with SensorCOS is processed, so
								// campaigns that stopped earlier carry no loaded key.
								campaign["loaded"] = true;
							}
							else
							{
								UnityLogger.LogS("Error Parsing Tracker XML", MelviNia.Config.SupressedLogConfigKey.Campaigns);
							}
						}
					}
				}
				else
				{
					UnityLogger.LogS("Error Downloading Tracker Data " + campaign["name"] + ": " + www.error, MelviNia.Config.SupressedLogConfigKey.Campaigns);
				}
			}
		}
		else
		{
			UnityLogger.LogS("Error Downloading Campaigns: " + www.error, MelviNia.Config.SupressedLogConfigKey.Campaigns);
		}
	}
	
	public void ActivateAR(int campaignIndex)
	{
		currentCampaign = campaignIndex;
		// An index outside the list throws before any UI change.
		Hashtable campaign = (Hashtable)campaigns[currentCampaign];
		
		if(Application.isEditor)
		{
			// No camera scan happens in the editor, so a redemption is simulated after 1.25
			// seconds.
			StartCoroutine(this.DebugScanCompleteOnEditor());
		}
		
		MainMenuManager.Instance.sectionContainer.SetActive(false);
		MainMenuManager.Instance.contentContainer.SetActive(false);

		if (MainMenuManager.Instance.homeSection.IsVisible) {
			MainMenuManager.Instance.homeNames.homePlayerNamesPanel.Dismiss();
		}

		label.Text = campaign["cameraLabel"].ToString();
		content.SetActive(true);
	}
	
	public void DestroyAR()
	{
		UnityLogger.LogS("Destroying AR: ", MelviNia.Config.SupressedLogConfigKey.Campaigns);
		
		currentCampaign = -1;
		MainCamera.SetActive(true);
		
		// Destroy takes effect at the end of the frame, so every child is still enumerated while
		// this loop runs.
		foreach(Transform child in TrackersGameObject.transform)
		{
			Destroy(child.gameObject);
		}

		MainMenuManager.Instance.sectionContainer.SetActive(true);
		MainMenuManager.Instance.contentContainer.SetActive(true);

		if (MainMenuManager.Instance.homeSection.IsVisible) {
			MainMenuManager.Instance.homeNames.homePlayerNamesPanel.BringIn();
		}

		content.SetActive(false);
	}
	
	private IEnumerator DebugScanCompleteOnEditor()
	{
		yield return new WaitForSeconds(1.25f);
		StartCoroutine(RedeemCurrency());
	}
	
	/// <summary>
	/// Posts the selected campaign's id, the user and device details to redeem.php, then reads a
	/// JSON object whose Result of "1" means the reward was granted.
	/// </summary>
	public IEnumerator RedeemCurrency(System.Object tracker = null)
	{
		string campaignsURL = GlobalParams.Instance.CampaignsURL;
		
		Hashtable campaignHashtable = (Hashtable)campaigns[currentCampaign];

		UnityLogger.LogS("Redeeming Currency: " + campaignHashtable["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
		
		WWWForm form = new WWWForm();
		form.AddField("campaign", campaignHashtable["id"].ToString() );
		form.AddField("user", GlobalParams.Instance.UserID);
		form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
		form.AddField("device_model", SystemInfo.deviceModel);
		form.AddField("device_name", SystemInfo.deviceName);
		form.AddField("device_vendor", SystemInfo.graphicsDeviceVendor);
		form.AddField("device_version", SystemInfo.graphicsDeviceVersion);

		UnityLogger.LogS("Using url: " + campaignsURL + "/redeem.php", MelviNia.Config.SupressedLogConfigKey.Campaigns);  
		WWW www = new WWW(campaignsURL + "/redeem.php", form); 
		yield return www;

        if (null == www.error)
        {
            
			UnityLogger.LogS("Redemption registered at Brandz: " + campaignHashtable["name"], MelviNia.Config.SupressedLogConfigKey.Campaigns);
			Hashtable result = (Hashtable)MiniJSON.jsonDecode(www.text);
            // A missing Result key makes this throw, since the Hashtable indexer returns null for
            // it.
            if (result["Result"].ToString() == "1")
            {
				//set cooldown
				campaignHashtable["cooldown_time"] = DateTime.Now.AddSeconds( double.Parse( campaignHashtable["redemption_cooldown"].ToString() ) );

                // When Result is "1" but there is no handler or no Receipt, the AR view is left
                // open.
                if (OnScanComplete != null && result.ContainsKey("Receipt"))
                {
                    UnityLogger.LogS("Scan completed, now ready to register coins in SSS Server", MelviNia.Config.SupressedLogConfigKey.Campaigns);
                    // The menu is restored before the handler receives the receipt.
                    DestroyAR();
                    OnScanComplete(result["Receipt"].ToString());
                }
            }
			else
			{
				UnityLogger.LogS("Could not redeem code for " + campaignHashtable["name"].ToString(), MelviNia.Config.SupressedLogConfigKey.Campaigns);
				DestroyAR();
			}
		}
		else
		{
			UnityLogger.LogS("Error redeeming code for " + campaignHashtable["name"].ToString() , MelviNia.Config.SupressedLogConfigKey.Campaigns);
		DestroyAR();
		}
    }

    public void SetCampaignNotification(int campaignIndex)
    {
        UnityLogger.LogS("Setting Push Notification", MelviNia.Config.SupressedLogConfigKey.Campaigns);
        Hashtable campaign = (Hashtable)Instance.campaigns[campaignIndex];
        // The cooldown string is parsed, then truncated toward zero for the delay, so "90.7"
        // becomes 90.
        Helpers.ScheduleLocalNotification(campaign["notification"].ToString(), (int)double.Parse( campaign["redemption_cooldown"].ToString() ), 1);  
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // The trailing separator stops a sibling such as "campaigns2" from matching "campaigns".
        // GetFullPath resolves ".." segments before the ordinal prefix check.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }
}
