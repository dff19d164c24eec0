/*
 * Provides a write-only switch that enables or disables every PostEffectsBase on this object, plus
 * its FlareLayer if there is one, in a single assignment.
 */
using UnityEngine;

public class PostProcessorActivator : MonoBehaviour{
    public bool Activate
    {
        set
        {
            PostEffectsBase[] postEffects = GetComponents<PostEffectsBase>();
            foreach (PostEffectsBase postEffect in postEffects)
            {
                postEffect.enabled = value;
            }

            // FlareLayer is looked up by its type name, and a missing one is simply skipped.
            Behaviour flareLayer = (Behaviour)GetComponent("FlareLayer");
            if (flareLayer != null)
            {
                flareLayer.enabled = value;
            }
        }
    }
}
