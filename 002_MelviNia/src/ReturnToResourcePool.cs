/*
 * Invokes Return after duration seconds, handing this GameObject back to the match resource pool
 * under the original passed in.
 */
using System;
using UnityEngine;


public class ReturnToResourcePool : MonoBehaviour
{
    public float duration;
    UnityEngine.Object originalObj = null;

    public void ReturnAfterDuration(UnityEngine.Object original)
    {
        originalObj = original;
        Invoke(Helpers.NameOf(new Action(Return)), duration);
    }

    private void Return()
    {
        MatchGameManager.Instance.ResourcePool.FreeInstance(originalObj, gameObject);
    }
}
