/*
 * Sizes a matte and places a particle group from dimensions read out of the tracker table, then
 * spins the particles and moves them along x each frame until they pass a distance limit.
 * startParticles sets the geometry, turns on every child ParticleEmitter and sets isActive. Update
 * moves things only while that flag is set. stopParticles turns emission off and clears the flag.
 * Each entry point does nothing when the flag already holds the value it would set.
 */
using UnityEngine;
using System.Collections;


public class AugmentedParticles : MonoBehaviour {	
	/// <summary>
	/// Must hold "tracker-height", "tracker-depth" and "tracker-width"; each value is turned into
	/// text and parsed as a float wherever it is read.
	/// </summary>
	public Hashtable tracker;
	
	public GameObject Matte;
	public GameObject Particles;
	
	public float rotationSpeed = 720f;
	public float verticalSpeed = 1f;
    
	private ParticleEmitter[] patricleEmitterComponents;
	private bool isActive = false;
	
	
	
		void Start () {
	
	}
	
	void Update () {
		if( isActive ){
		
			Particles.transform.Rotate(new Vector3(Time.deltaTime * rotationSpeed,0,0));
			// The rotation is about local x, so the local-space translate still runs straight
			// along x.
			Particles.transform.Translate(new Vector3(Time.deltaTime * verticalSpeed, 0,0));
			
			// The particles start at -height/1.5 on local x and stop once past +height/1.5; with a
			// height of 3 they travel from -2 to beyond 2.
			if( Particles.transform.localPosition.x > (float.Parse(tracker["tracker-height"].ToString())/1.5f) ) {
				stopParticles();
			}
		}		
	}	
	
	public void startParticles () {
		if (!isActive) {
			//play connected sound
			audio.Play ();
			
			//prepare particles position and size
			Matte.transform.localScale = new Vector3 (float.Parse (tracker ["tracker-height"].ToString ()), float.Parse (tracker ["tracker-depth"].ToString ()), float.Parse (tracker ["tracker-width"].ToString ()));
			// Dividing depth by -2 lowers the matte by half its own height: a depth of 4 puts it
			// at y = -2, matching its y scale of 4.
			Matte.transform.localPosition = new Vector3 (0, ((float.Parse (tracker ["tracker-depth"].ToString ())) / -2), 0);
			Particles.transform.localPosition = new Vector3 (((float.Parse (tracker ["tracker-height"].ToString ()) / -1.5f)), ((float.Parse (tracker ["tracker-depth"].ToString ()) / -2)), 0);
			
			//start particles
			patricleEmitterComponents = GetComponentsInChildren<ParticleEmitter> ();
			foreach (ParticleEmitter emitter in patricleEmitterComponents) {
				emitter.emit = true;
				emitter.transform.localPosition = new Vector3 (0, 0, float.Parse (tracker ["tracker-width"].ToString ()));
			}
	
			isActive = true;
		}
	}
	
	public void stopParticles() {
		Debug.Log ("Stop Particles");
		if (isActive) {
			// Emitters are fetched again here instead of reusing the array built in
			// startParticles.
			patricleEmitterComponents = GetComponentsInChildren<ParticleEmitter> ();
			foreach (ParticleEmitter emitter in patricleEmitterComponents) {
				emitter.emit = false;
			}	
	
			isActive = false;
		}
	}
}
