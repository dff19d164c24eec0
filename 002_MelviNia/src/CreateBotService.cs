/*
 * Registers a bot with the server through the Bot createUser call. ICreateBotService.CreateService
 * returns an OnlineCreateBotService. Its StartService copies the bot's id, name, gender code,
 * specialty and type into a table nested under "botdata" and sends it. No result processing is
 * overridden here.
 */
using System;
using System.Collections;

[Serializable]
public abstract class ICreateBotService : ServiceBase
{
    public static ICreateBotService CreateService()
    {
        ICreateBotService _service = new OnlineCreateBotService();

        return _service;
    }

    public abstract void StartService(UnityEngine.MonoBehaviour caller, BotBasicInfo info);
}

public class OnlineCreateBotService : ICreateBotService
{
    #region Private Constant Fields
    private const string SERVICE_CALL_STRING = "c=Bot&f=createUser&p=";
    #endregion
    
    public override void StartService(UnityEngine.MonoBehaviour caller, BotBasicInfo info)
    {
        Hashtable table = new Hashtable();
        
        table.Add("id", info.ID);
        table.Add("gender", GetGender(info));
        table.Add("name", info.name);
        // Specialty and type go out as their integer values, so reordering either enum changes
        // what the server receives.
        table.Add("specialty", (int)info.specialty);
        table.Add("type", (int)info.type);
        
        Hashtable serviceTable = new Hashtable();
        
        serviceTable["botdata"] = table;
        
        RequestOnlineService(caller, SERVICE_CALL_STRING, serviceTable);
    }

    /// <summary>
    /// Maps Female to 2 and every other GenderType value to 1.
    /// </summary>
    private int GetGender(BotBasicInfo info)
    {
        if (info.gender == GenderType.Female)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }
}
