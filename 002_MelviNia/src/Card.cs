/*
 * Animates a card flip by squeezing its local x scale to zero and growing it back. Flip switches
 * the open state, and Update moves the scale one step toward that state on each frame.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
	[SerializeField]
	private bool isOpen = true;
	private Transform myTransform;
	private Vector3 initialScale;
	private Vector3 hideScale;
	private float speed = 0.5f;
	private bool isRotate;

	public bool IsOpen
	{
		get { return isOpen; }
	}

	private void Awake ()
	{
		myTransform = transform;
		initialScale = myTransform.localScale;
		hideScale = new Vector3(0, initialScale.y, initialScale.z);
	}

	private void Start ()
	{
		if (!isOpen)
		{
			Close();
		}
	}

	public void Close ()
	{
		isOpen = false;
		myTransform.localScale = hideScale;
	}

	public void Flip ()
	{
		isRotate = true;
		isOpen = !isOpen;
	}

	private void Hide ()
	{
		if (myTransform.localScale.x > 0)
		{
			// The scale shrinks by speed on each frame, then snaps to the end value. With an
			// initial x of 1 and speed 0.5, x goes 1, 0.5, 0, then takes hideScale. isRotate stays
			// true after the first Flip, so later frames keep re-snapping to the end value.
			myTransform.localScale -= Vector3.right * speed;
		}
		else
		{
			myTransform.localScale = hideScale;
		}
	}

	private void Show ()
	{
		if (myTransform.localScale.x < initialScale.x)
		{
			myTransform.localScale += Vector3.right * speed;
		}
		else
		{
			myTransform.localScale = initialScale;
		}
	}

	private void Update ()
	{
		if (isRotate && !isOpen)
		{
			Hide();
		}
		else if (isRotate && isOpen)
		{
			Show();
		}
	}
}
