/*
 * Holds inspector references to the head, top, bottom and shoes buttons.
 */
using UnityEngine;

public class ProductTypesManager : MonoBehaviour 
{
	public UISSSButton HeadButton;
	public UISSSButton TopButton;
	public UISSSButton BottomButton;
	public UISSSButton ShoesButton;
}
