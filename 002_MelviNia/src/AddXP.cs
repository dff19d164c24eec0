/*
 * Fetches the user's XP through the Dev AddXP service call and copies it into
 * GlobalParams.Instance.UserXP. AddXPService sends the user id table. ProcessWebServiceResults
 * wraps the returned hashtable in an XPInformation. SyncLocalDataWithWebServiceResults then reads
 * that object's xp field, so it needs info to have been set by the processing step.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class XPInformation : BaseContainer
{
    private const string XP_HASHTABLE_KEY = "xp";

    public int xp;
    
	public XPInformation() : base()
	{
	}
	
	public override void LoadFromHashtable (Hashtable table)
	{
		// The value is unboxed as double and then truncated to int, so a stored 12.7 becomes 12.
		// 0d is the default argument, and a boxed value of any other type throws on the cast.
		xp = (int)(double)Helpers.ReturnHashtableValue(table, XP_HASHTABLE_KEY, 0d);
	}
}


public class AddXPService : ServiceBase
{
    private const string SERVICE_CALL_STRING = "c=Dev&f=AddXP&p=";

    public AddXPService()
        : base()
    {
    }

    public AddXPService(bool _debugMode)
        : base()
    {
        debugMode = _debugMode;
    }

    public void StartService(MonoBehaviour caller)
    {
        Hashtable serviceTable = Helpers.UserIdTable;
        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }

    protected override void ProcessWebServiceResults(object results, string url)
    {
        info = new XPInformation();
        info.LoadFromHashtable((Hashtable)results);
    }

    protected override void SyncLocalDataWithWebServiceResults()
    {
        // The as cast gives null when info is not an XPInformation, so this line throws unless
        // ProcessWebServiceResults has already stored one.
        GlobalParams.Instance.UserXP = (info as XPInformation).xp;
    }
}
