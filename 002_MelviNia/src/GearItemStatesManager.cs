/*
 * Holds references to four UIPanel objects, one per item state, with no logic.
 */
using UnityEngine;

public class GearItemStatesManager : MonoBehaviour
{
    public UIPanel blocked;
    public UIPanel bought;
    public UIPanel stock;
    public UIPanel worn;
}
