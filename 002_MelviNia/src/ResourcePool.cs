/*
 * Reuses instantiated copies of Unity objects instead of creating and destroying them.
 * ResourcePool maps each original to a ResourcePoolList. The list keeps idle copies inactive under
 * a shared Pool GameObject, hands out the oldest idle one and grows when none is left. Copies come
 * back through FreeInstance, either directly, after a delay, or via a ReturnToResourcePool
 * component that GetInstance arms on activation.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ResourcePoolList
{
	/// <summary>
	/// Counts every copy created, idle or handed out; AvailableInstanceCount counts only the idle
	/// ones.
	/// </summary>
	private int capacity;
	private float capacityGrowPct;
	private UnityEngine.Object originalObj;
	private GameObject parent;

    private List<UnityEngine.Object> instances = new List<UnityEngine.Object>();

	public ResourcePoolList(UnityEngine.Object original, int _capacity, float _capacityGrowPct, GameObject _parent)
	{
		capacityGrowPct = _capacityGrowPct;
		originalObj = original;
		parent = _parent;
		
		CreateNewInstances(_capacity);
	}
	
	public int AvailableInstanceCount
	{
		get{return instances.Count;}
	}
	
	public int Capacity
	{
		get{return capacity;}
	}

    private void CreateNewInstances(int newCapacity)
    {
        // Creates only the copies between the old and new capacity, so pool indexes in names
        // continue; for example, growing from 5 to 10 names copies 5 through 9.
        for (int i = capacity; i < newCapacity; i++)
        {
			UnityEngine.Object newInstance = GameObject.Instantiate(originalObj);
			newInstance.name = originalObj.name + " (pool " + i + ")";
			AddInstance(newInstance);
        }
        capacity = newCapacity;
    }

    private void AddInstance(UnityEngine.Object instance)
	{
		if(instance is GameObject)
		{
			GameObject go = (GameObject)instance;
			go.SetActive(false);
			// Idle copies are deactivated and parented under the pool object; non-GameObject
			// assets are only listed.
			go.transform.parent = parent.transform;
		}

        instances.Add(instance);
    }

    public UnityEngine.Object GetInstance()
    {

        if (instances.Count > 0)
        {
            UnityEngine.Object instance = instances[0];
            instances.RemoveAt(0);

			if(instance is GameObject)
			{
				GameObject go = (GameObject)instance;
				go.SetActive(true);
                // A ReturnToResourcePool component on the copy schedules its own return using this
                // list's original.
                ReturnToResourcePool returnAfterDuration = (ReturnToResourcePool) go.GetComponent(typeof (ReturnToResourcePool));
                if (returnAfterDuration != null)
                    returnAfterDuration.ReturnAfterDuration(originalObj);
			}
			
            return instance;
        }

        // Grows by capacityGrowPct but always by at least one: capacity 5 with a rate of 1.0
        // becomes 10, and capacity 0 becomes 1.
        int newCapacity = Mathf.Max((int)(capacity * (1f + capacityGrowPct)), capacity + 1);
        CreateNewInstances(newCapacity);
        // The recursion returns at once, because growth added at least one idle copy.
        return GetInstance();
    }
    
    public void FreeInstance(UnityEngine.Object instance)
    {
        AddInstance(instance);
    }
}

public class ResourcePool : MonoBehaviour
{
	private GameObject parent;
	public float capacityGrowPct = 1f;
	
    /// <summary>
    /// Keyed by the original object; each original has at most one list, because AddResource
    /// ignores duplicates.
    /// </summary>
    private Dictionary<UnityEngine.Object, ResourcePoolList> pool = new Dictionary<UnityEngine.Object, ResourcePoolList>();

    private void Awake()
    {
		parent = new GameObject("Pool");
    }
	
	private void Start()
	{
		RegisterResources();
	}
	
	public void RegisterResources()
	{
	}
	
	public void AddResource(UnityEngine.Object original, int capacity)
	{
		if(original != null)
		{	
	        if (!pool.ContainsKey(original))
	        {
				ResourcePoolList list = new ResourcePoolList(original, capacity, capacityGrowPct, parent);
	            pool.Add(original, list);
	        }
		}
		else
		{
			Debug.LogWarning("Tried to add null object to resource pool");
		}
	}
	
	public UnityEngine.Object GetInstance(UnityEngine.Object original)
    {
        // A disabled pool bypasses pooling and instantiates a plain copy.
        if (enabled)
        {
            if (!pool.ContainsKey(original))
            {
                Debug.LogWarning("Adding pool for resource " + original + ". Pools should be added only at level start.");
                // Unknown originals get a pool of five, created on demand.
                AddResource(original, 5);
            }

            UnityEngine.Object newInstance = pool[original].GetInstance();
			
            return newInstance;
        }
        
        return GameObject.Instantiate(original);
    }

	public GameObject GetInstance(GameObject original, Vector3 position, Quaternion rotation)
	{
		GameObject go = (GameObject)GetInstance (original);
		
		go.transform.position = position;
		go.transform.rotation = rotation;
		
		return go;
	}

    public void FreeInstance(UnityEngine.Object original, UnityEngine.Object instance)
    {
		// Mismatched types and unknown originals are destroyed rather than pooled, as is every
		// instance freed while the pool is disabled.
		if (instance.GetType() != original.GetType())
		{
			Debug.LogWarning(
				"Trying to free instance of " + instance.GetType() +
				" as instance of " + original.GetType()
				);
			GameObject.Destroy(instance);
		}
		else if (!pool.ContainsKey(original))
		{
			Debug.LogWarning("Original of " + instance.name + " not found on resource pool");
			GameObject.Destroy(instance);
		}
        else if (enabled)
        {	
            pool[original].FreeInstance(instance);
        }
        else
        {
			// Directly destroying this instance in case the pool doesn't exists anymore
            GameObject.Destroy(instance);
        }
    }

    public void FreeInstance(UnityEngine.Object original, UnityEngine.Object instance, float time)
    {
       // The delay runs as a coroutine on this component.
       StartCoroutine(Coroutine_FreeAfterTime(original, instance, time));
    }

    private IEnumerator Coroutine_FreeAfterTime(UnityEngine.Object original, UnityEngine.Object instance, float time)
    {
        yield return new WaitForSeconds(time);
        FreeInstance(original, instance);
    }

	public bool ContainsOriginalObject(UnityEngine.Object original)
	{
		return pool.ContainsKey(original);
	}
}
