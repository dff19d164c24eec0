/*
 * Pairs a particle effect object with a trail object that follow a player. The instance set up in
 * the inspector acts as a template: copies come from the match resource pool, or from
 * Object.Instantiate when that method is called. Setting Owner parents both objects under the
 * owner's parent at fixed heights, and IsEnabled switches the trail renderer and all child
 * particle emission together.
 */
using UnityEngine;

[System.Serializable]
public class PlayerTrailFx
{
    public GameObject particleFX;
    public GameObject trailObject;
    private UnityPlayer owner;

    public TrailRenderer TrailRendererComponent
    {
        get
        {
            // Looked up with GetComponent on every access, and may be null if the trail object has
            // no TrailRenderer.
            return (TrailRenderer)trailObject.GetComponent(typeof(TrailRenderer));
        }
    }

    /// <summary>
    /// Reports true if the trail renderer is enabled or any child particle system is emitting.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            Component[] components = particleFX.GetComponentsInChildren(typeof(ParticleSystem));

            bool particleEnabled = false;

            foreach (Component component in components)
            {
                if (((ParticleSystem)component).enableEmission)
                    particleEnabled = true;
            }

            bool rendererEnabled = false;

            if (TrailRendererComponent != null)
                rendererEnabled = TrailRendererComponent.enabled;

            return rendererEnabled || particleEnabled;
        }
        set
        {
            if (TrailRendererComponent != null)
                TrailRendererComponent.enabled = value;

            Component[] components = particleFX.GetComponentsInChildren(typeof(ParticleSystem));

            foreach (Component component in components)
            {
                ((ParticleSystem)component).enableEmission = value;
            }
        }
    }

    public UnityPlayer Owner
    {
        get { return owner; }
        // Parents both objects to the owner's parent, the per-avatar "Avatar" wrapper, so they sit
        // beside the player rather than under it, with the trail 0.3 and the particles 0.4 above
        // that parent's origin.
        set
        {
            owner = value;
            trailObject.transform.parent = owner.transform.parent;
            trailObject.transform.localPosition = new Vector3(0, 0.3f, 0);
            particleFX.transform.parent = owner.transform.parent;
            particleFX.transform.localPosition = new Vector3(0, 0.4f, 0);
        }
    }

    /// <summary>
    /// Registers count instances of each template with the pool so that InstantiateFromResourcePool
    /// can draw them. Copies made either way have no owner until Owner is set.
    /// </summary>
    public void AddToResourcePool(int count)
    {
        MatchGameManager.Instance.ResourcePool.AddResource(particleFX, count);
        MatchGameManager.Instance.ResourcePool.AddResource(trailObject, count);
    }

    public PlayerTrailFx InstantiateFromResourcePool()
    {
        PlayerTrailFx particle =  new PlayerTrailFx();
        particle.particleFX = (GameObject) MatchGameManager.Instance.ResourcePool.GetInstance(particleFX);
        particle.trailObject = (GameObject)MatchGameManager.Instance.ResourcePool.GetInstance(trailObject);
        return particle;
    }

    public PlayerTrailFx Instantiate()
    {
        PlayerTrailFx particle = new PlayerTrailFx();
        particle.particleFX = (GameObject)Object.Instantiate(particleFX);
        particle.trailObject = (GameObject)Object.Instantiate(trailObject);
        return particle;
    }
}
