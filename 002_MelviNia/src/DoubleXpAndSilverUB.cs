/*
 * Declares a boost component that adds nothing beyond UnityBoostBase.
 */
using UnityEngine;

public class DoubleXpAndSilverUB : UnityBoostBase 
{
}
