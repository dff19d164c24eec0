/*
 * Turns on one configured object when given an index and, if that entry's delay is positive, turns
 * it off again after that many seconds. DisableAllObjects turns every configured object off.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ObjectEnableInfo
{
    public GameObject gameObj;
    public float autoDisableTime = 3.0f;
}

public class AnimEventHandler_EnableObject : MonoBehaviour
{
    public ObjectEnableInfo[] objects;

    IEnumerator AnimEvent_EnableObject(int index)
    {
        // An index outside the array or an entry with no object only logs a warning.
        if ((index < objects.Length) && (index >= 0) && (objects[index].gameObj != null))
        {
            objects[index].gameObj.SetActive(true);
            // A delay of zero or less leaves the object on until DisableAllObjects or other code
            // turns it off.
            if (objects[index].autoDisableTime > 0.0f)
            {
                yield return new WaitForSeconds(objects[index].autoDisableTime);
                objects[index].gameObj.SetActive(false);
            }
        }
        else
        {
            Debug.LogWarning("Invalid index in AnimEvent_EnableObject");
        }
    }

    public void DisableAllObjects()
    {
        foreach (ObjectEnableInfo obji in objects)
        {
            obji.gameObj.SetActive(false);
        }
    }
}
