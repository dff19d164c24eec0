/*
 * Hides its own game object as soon as the scene has more than one camera.
 */
using UnityEngine;
using MelviNia.Config;

public class InitialSceneCamera : MonoBehaviour
{
    private void Update()
    {
        if (Camera.allCameras.Length > 1)
        {
            this.gameObject.SetActive(false);
        }

    }
}
