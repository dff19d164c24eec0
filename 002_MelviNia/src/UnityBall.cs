/*
 * Presents the simulated ball in the scene; once SetSimBall supplies a SimBall, Update copies its
 * state each frame. While the game is in play, the ball is attached to its owner's ball bone or
 * placed at the sim position and rolled. Power-up visuals are swapped when the ball's power-up
 * changes, one trail is made active, and bounces play sounds chosen by speed. Outside play the
 * ball only follows the sim position, with the default trail. Boosts can supply a player-team
 * shooting trail through ShootingTrailPlayerTeam.
 */
using MelviNia.GameSimulation;
using MelviNia.Physics;
using UnityEngine;

/// <summary>
/// An AudioSource is required because Start and OnBounced use the legacy audio property.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class UnityBall : MonoBehaviour {
    private SimBall simBall;
    public SimBall SimBall { get { return simBall; } }

    private SimPlayer owner;
    /// <summary>
    /// Holds the last non-null owner seen by Update. It is set only while the ball is owned during
    /// play, so it keeps the previous owner after the ball is released.
    /// </summary>
    public SimPlayer OwnerChange {
        get {
            return owner;
        }
        set {
            if (owner != value) {
                owner = value;
            }
        }
    }

    public TrailRenderer defaultTrailPrefab;

    private Transform blobShadow;
    
    private Transform myTransform;
    private PowerUp lastPowerUp;

    private TrailRenderer defaultTrail;
    private TrailRenderer shootingTrailPlayerTeam;
    /// <summary>
    /// A non-null trail is parented to the ball at zero offset and disabled until SetActiveTrail
    /// turns it on. Null falls back to defaultTrail.
    /// </summary>
    public TrailRenderer ShootingTrailPlayerTeam {
        get {
            return shootingTrailPlayerTeam;
        }
        set {
            if(value != null) {
                shootingTrailPlayerTeam = value;
            shootingTrailPlayerTeam.transform.parent = transform;
            shootingTrailPlayerTeam.transform.localPosition = Vector3.zero;
            shootingTrailPlayerTeam.enabled = false;
            } else {
                shootingTrailPlayerTeam = defaultTrail;
            }
        }
    }
    /// <summary>
    /// The trail currently enabled by SetActiveTrail; null means no trail is shown.
    /// </summary>
    private TrailRenderer activeTrail;
    private MeshRenderer rendererModelBall;

    private void Awake() {
        // Without a MatchGameManager, only this component is destroyed and the rest of the
        // GameObject stays.
        if (MatchGameManager.Instance != null) {
            GameObject.Instantiate(MatchGameManager.Instance.IndicatorManager.ballIndicatorPrefab);
            myTransform = transform;
            // The first MeshRenderer in the hierarchy is taken as the ball model that
            // CheckVisibility re-enables.
            rendererModelBall = GetComponentInChildren<MeshRenderer>();
        } else {
            Destroy(this);
        }
    }

    private void Start() {
        // Ball sounds play at full volume and attenuate with distance between 10 and 50 units.
        audio.volume = 1;
        audio.minDistance = 10;
        audio.maxDistance = 50;
        if (defaultTrailPrefab != null) {
            defaultTrail = Instantiate(defaultTrailPrefab) as TrailRenderer;
            defaultTrail.transform.parent = transform;
            defaultTrail.transform.localPosition = Vector3.zero;
            // The default trail goes through the setter, which disables it until SetActiveTrail
            // enables it.
            ShootingTrailPlayerTeam = defaultTrail;
        } else {
            Debug.LogError("missing default ball trail prefab");
        }

        if (MatchGameManager.Instance.ballBlobShadowPrefab != null) {
            // The shadow is not parented to the ball; Update moves it on x and z each frame.
            blobShadow = (Instantiate(MatchGameManager.Instance.ballBlobShadowPrefab) as GameObject).GetComponent(typeof(Transform)) as Transform;
        }
    }
   
    private void Update() {
        // Nothing runs until SetSimBall supplies a ball, and the view freezes while the simulation
        // is paused.
        if (simBall == null || MatchGameManager.Instance.IsSimulationPaused) {
            return;
        }

        if (MatchGameManager.Instance.GameSim.GameState == BasicStates.InGame) {
            if (simBall.Owner != null) {

                // The simulation receives the transform's world position before the re-parenting
                // below.
                OwnerChange = simBall.Owner;
                MatchGameManager.Instance.GameSim.Ball.UpdateAsleepPosition(Helpers.GetVector(myTransform.position));

                UnityPlayer p = MatchGameManager.Instance.FindPlayer(simBall.Owner.ID);
                // Parenting to the bone with zero local offset makes the ball follow the owner's
                // animation.
                myTransform.parent = p.BallBoneTransform;
                myTransform.localPosition = new Vector3(0, 0, 0);
            }
            else {
                myTransform.parent = null;
                myTransform.position = Helpers.GetVector3(simBall.Position);

                // The ball rolls only when its horizontal speed exceeds 0.5, since the squared
                // size is compared with 0.25.
                if (simBall.Collider.Velocity.Size2DSq > 0.25f) {
                    // Up crossed with velocity gives a horizontal axis perpendicular to the
                    // direction of travel.
                    Vector3 axis = Vector3.Cross(Vector3.up, Helpers.GetVector3(simBall.Collider.Velocity));
                    float perimeter = 2 * ((SphericalCollider)simBall.Collider).Radius * Mathf.PI;
                    // Speed divided by perimeter is turns per second, then scaled by pi and frame
                    // time into the angle that Rotate takes in degrees. With radius 0.5, perimeter
                    // pi, speed 10 and a 0.02 s frame: 10 / pi * pi * 0.02 = 0.2 degrees.
                    float rotationAmount = simBall.Collider.Velocity.Size2D / perimeter * Mathf.PI * Time.deltaTime;

                    myTransform.Rotate(axis, rotationAmount);
                }
            }


            // Acts only on the frame the ball's power-up changes, including changes to or from
            // none. The old Unity power-up is told it left the ball before the new one is told it
            // arrived.
            if(lastPowerUp != simBall.CurrentPowerUp) {
                
                if(lastPowerUp != null) {
                    UnityPowerUp lastUnityPowerUp = MatchGameManager.Instance.GetPowerUp(lastPowerUp.Type);
                    lastUnityPowerUp.OnDeactivatedOnBall();
                }

                lastPowerUp = simBall.CurrentPowerUp;

                if(simBall.CurrentPowerUp != null) {
                    UnityPowerUp unityPowerUp = MatchGameManager.Instance.GetPowerUp(simBall.CurrentPowerUp.Type);
                    unityPowerUp.OnActivatedOnBall();
                }
            }

            // Player-team shots show ShootingTrailPlayerTeam, which is a boost's trail or the
            // default; other shots show the default trail. Otherwise, a free ball in the Match
            // state shows the default trail, and a carried ball shows none.
            switch (SimBall.CurrentActionState) {
                case BallActionState.Shoot:
                    if (SimBall.LastOwner != null && SimBall.LastOwner.SimTeam.Side == TeamSides.PlayerTeam) {
                            SetActiveTrail(ShootingTrailPlayerTeam);
                    } else SetActiveTrail(defaultTrail);
                    break;
                default:

                    if (MatchGameManager.Instance.MatchSim.InGameState == InGameStates.Match && simBall.Owner == null) {
                        SetActiveTrail(defaultTrail);
                    } else SetActiveTrail(null);

                break;
            }

            if (simBall.Collider.DidBounceThisFrame) {
                OnBounced(simBall.Collider.LastBounceData);
            }
        } else {
            // Outside play the ball is detached and placed at the sim position with the default
            // trail, without rolling, power-up or sound handling.
            myTransform.parent = null;
            myTransform.position = Helpers.GetVector3(simBall.Position);
            SetActiveTrail(defaultTrail);
        }
        
        if(blobShadow != null) {
            Vector3 pos = myTransform.position;
            // The shadow keeps its own height and copies only x and z.
            blobShadow.position = new Vector3(pos.x, blobShadow.position.y, pos.z);
        }

        CheckVisibility();
    }

    private void SetActiveTrail(TrailRenderer trail) {
        // The previous trail is disabled only when a different one is chosen, then the new one is
        // enabled. Passing null leaves no trail on, and selecting the same trail again just
        // re-enables it.
        if (activeTrail != trail &&	activeTrail != null) {
            activeTrail.enabled = false;
        }
        activeTrail = trail;
        if(activeTrail != null) {
            activeTrail.enabled = true;
        }
    }   

    /// <summary>
    /// Builds debug text from LastOwners[0] and [1], so the array needs at least two slots.
    /// </summary>
    public string GetStateDebugString() {
        string text = string.Empty;
        if (simBall.Owner != null) {
            text += "\nBall Owner ID: " + simBall.OwnerID;
        }else {
            text += "\nBall Owner ID: (none)";
        }

        if(simBall.LastOwners[0] != null) {
            text += "\nLastOwners[0]: " + simBall.LastOwners[0].ID;
        }else {
            text += "\nLastOwners[0]: (none)";
        }

        if(simBall.LastOwners[1] != null) {
            text += "\nLastOwners[1]:" + simBall.LastOwners[1].ID;
        }else {
            text += "\nLastOwners[1]: (none)";
        }
        text += "\n";
        text += "\nSimBall Position: " + simBall.Position.x + ", " + simBall.Position.y + ", " + simBall.Position.z;
        text += "\nSimBall Velocity: " + simBall.Velocity.x + ", " + simBall.Velocity.y + ", " + simBall.Velocity.z;
        text += "\nSimBall physics asleep: " + simBall.Collider.IsAsleep;
        text += "\n";

        text += "\nCurrent Special Move: " + simBall.CurrentPowerUp;
        text += "\nSpecial Move time left: " + simBall.CurrentPowerUpTimeLeft;
        return text;
    }

    public void SetSimBall(SimBall simBall) {
        this.simBall = simBall;
    }

    private void OnBounced(CollisionResults collisionData) {
        // Colliders without SimData are ignored. Field and wall hits pick a sound by speed: above
        // 22 hard, above 15 medium, above 6 soft, otherwise silent, so a speed of 18 plays the
        // medium sound. Goal hits always play the post sound.
        if (collisionData.collider.SimData != null) {
            float velocitySize = SimBall.Collider.Velocity.Size;
            switch (collisionData.collider.SimData.Type) {
                case SimObject.SimObjectType.Field:
                case SimObject.SimObjectType.Wall:
                    if(velocitySize > UnityBallConfig.HARD_BOUNCE_VEL_TO_SOUND) {
                        MatchGameManager.Instance.SoundContainer.ballHardBounce.Play(audio);
                    } else if (velocitySize > UnityBallConfig.MED_BOUNCE_VEL_TO_SOUND) {
                        MatchGameManager.Instance.SoundContainer.ballMedBounce.Play(audio);
                    } else if(velocitySize > UnityBallConfig.SOFT_BOUNCE_VEL_TO_SOUND) {
                        MatchGameManager.Instance.SoundContainer.ballSoftBounce.Play(audio);
                    }
                    break;
                case SimObject.SimObjectType.Goal:
                    MatchGameManager.Instance.SoundContainer.uyyHitGoalPost.Play(audio);
                    break;
            }
        }
    }

    /// <summary>
    /// Hides or shows every child renderer and the scene's BallIndicator. The model renderer comes
    /// back on at the next unpaused Update through CheckVisibility.
    /// </summary>
    public void SetVisibility(bool visible) {
        foreach (Renderer r in GetComponentsInChildren(typeof(Renderer))) {
            r.enabled = visible;
        }

        BallIndicator indicator = (BallIndicator)FindObjectOfType(typeof(BallIndicator));
        indicator.IsVisible = visible;
    }

    private void CheckVisibility() {
        // Update returns early while the simulation is paused, so every call from Update
        // re-enables the model renderer.
        if(!MatchGameManager.Instance.IsSimulationPaused) {
            if(!rendererModelBall.enabled) {
                rendererModelBall.enabled = true;
            }
        }
    }
}

/// <summary>
/// Speeds are compared against the size of the ball collider's velocity in OnBounced.
/// </summary>
public class UnityBallConfig {
    public const float SOFT_BOUNCE_VEL_TO_SOUND =  6f;
    public const float MED_BOUNCE_VEL_TO_SOUND = 15f;
    public const float HARD_BOUNCE_VEL_TO_SOUND = 22f;
}
