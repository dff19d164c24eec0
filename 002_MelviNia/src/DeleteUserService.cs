/*
 * Sends the delete-user dev call, with the user id table, through the inherited online-request
 * helper.
 */
using UnityEngine;


public class DeleteUserService : ServiceBase
{
    const string SERVICE_CALL_STRING = "c=Dev&f=DeleteUser&p=";

    public DeleteUserService() {}

    public void StartService(MonoBehaviour caller) 
    {
        RequestOnlineService(caller, SERVICE_CALL_STRING, Helpers.UserIdTable);
    }
}
