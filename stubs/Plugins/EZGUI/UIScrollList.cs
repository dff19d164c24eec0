// Stand-in for EZ GUI's UIScrollList and UIListItemContainer: a list that holds, adds, removes and scrolls items.
// ScrollPosition runs 0..1 from the first item to the last; a finished scroll snaps to an item and reports it.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public int Index { get; set; }

	public virtual void Start() { }
}

public class UIScrollList : MonoBehaviour
{
	public delegate void ItemSnappedDelegate(IUIListObject item);

	readonly List<IUIListObject> items = new List<IUIListObject>();
	ItemSnappedDelegate snapDelegate;
	float scrollPos, scrollFrom, scrollTo, scrollTime, scrollElapsed;
	int scrollTarget = -1;

	public int Count => items.Count;

	public float ScrollPosition
	{
		get { return scrollPos; }
		set { scrollPos = value; }
	}

	/// <summary>Items are moved only by a finger drag; the stand-in has no touches.</summary>
	public bool IsDragging => false;

	public void AddItem(IUIListObject item)
	{
		item.Index = items.Count;
		items.Add(item);
		if (item.gameObject.transform.parent != transform)
		{
			item.gameObject.transform.parent = transform;
		}
	}

	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= items.Count)
		{
			return;
		}
		IUIListObject item = items[index];
		items.RemoveAt(index);
		for (int i = index; i < items.Count; i++)
		{
			items[i].Index = i;
		}
		if (destroy)
		{
			Destroy(item.gameObject);
		}
	}

	public void ClearList(bool destroy)
	{
		while (items.Count > 0)
		{
			RemoveItem(items.Count - 1, destroy);
		}
		scrollPos = 0f;
		scrollTarget = -1;
	}

	public void AddItemSnappedDelegate(ItemSnappedDelegate del) { snapDelegate += del; }

	public void ScrollToItem(int index, float time)
	{
		if (index < 0 || index >= items.Count)
		{
			return;
		}
		scrollTarget = index;
		scrollFrom = scrollPos;
		scrollTo = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
		scrollTime = time;
		scrollElapsed = 0f;
		if (time <= 0f)
		{
			Snap();
		}
	}

	public void LateUpdate()
	{
		if (scrollTarget < 0)
		{
			return;
		}
		scrollElapsed += Time.deltaTime;
		scrollPos = Mathf.Lerp(scrollFrom, scrollTo, scrollElapsed / scrollTime);
		if (scrollElapsed >= scrollTime)
		{
			Snap();
		}
	}

	void Snap()
	{
		IUIListObject item = GetItem(scrollTarget);
		scrollPos = scrollTo;
		scrollTarget = -1;
		if (snapDelegate != null && item != null)
		{
			snapDelegate(item);
		}
	}
}
