/*
 * Base component for boost visuals: an icon, the boost it shows, and overridable Start and Update.
 */
using MelviNia.GameSimulation;
using UnityEngine;

public abstract class UnityBoostBase : MonoBehaviour {
    public Texture2D icon;

    public BoostBase Boost { get; protected set; }

    protected virtual void Start() { }

    protected virtual void Update() { }
}
