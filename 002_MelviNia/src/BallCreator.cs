using System;
using UnityEngine;
using GameData;

/// <summary>
/// Cretes a Game ball and adds it to the scene
/// </summary>
public class BallCreator
{
    /// <summary>
    /// called when the ball successfully created.
    /// </summary>
    public Action CreateBallCompleted;

    /// <summary>
    /// Called when there is an error creating the ball.
    /// </summary>
    public Action<string> CreateBallFailed;

    private FieldInfo fieldInfo;

    /// <summary>
    /// Contains the three objects that compriz a match.
    /// </summary>
    private MatchObjects objects = new MatchObjects(); 

    /// <summary>
    /// Default Constructor
    /// </summary>
    public BallCreator()
    {
        // The FieldInfo is looked up once, here. One added to the scene later is not seen, and
        // none at all makes CreateBall report failure.
        fieldInfo = GameObject.FindObjectOfType<FieldInfo>();
        HasCreatedBall = false;
    }

    /// <summary>
    /// Validates that the ball prefab exists and is set correctly.
    /// </summary>
    private bool HasBall
    {
        get
        {
            return fieldInfo != null && fieldInfo.ballPrefab != null;
        }
    }

    /// <summary>
    /// Has the Ball Been Created or if we are waiting for the callback.
    /// </summary>
    public bool HasCreatedBall
    {
        get;
        private set;
    }

    /// <summary>
    /// Create an individual ball, from the referenced ball prefab.  As the default project has a default ball the method will default to that if no ball prefab is set.
    /// </summary>
    public void CreateBall()
    {
        // CreateBallCompleted is raised synchronously, before CreateBall returns.
        if ( HasBall )
        {
            LoadBallInScene();

            if ( CreateBallCompleted != null )
            {
                CreateBallCompleted();
            }
        }
        else
        {
            if ( CreateBallFailed != null )
            {
                // On failure, HasCreatedBall stays false and no ball is instantiated.
                CreateBallFailed("Failed loading ball");
            }
        }
    }

    private void LoadBallInScene()
    {
        // The ball is stored in this creator's own MatchObjects and placed at the world origin.
        objects.ball = (UnityBall)(MonoBehaviour.Instantiate( fieldInfo.ballPrefab ));
        objects.ball.transform.position = Vector3.zero;
        HasCreatedBall = true;
        TurnOnLightProbes();
    }

    private void TurnOnLightProbes()
    {
        // Passing true includes inactive children, so disabled renderers also get light probes.
        Component[] ballComponents = objects.ball.GetComponentsInChildren( typeof( Renderer ), true );
        for (int i=0; i < ballComponents.Length; i++)
        {
            Renderer renderer = (Renderer) ballComponents[i];
            renderer.useLightProbes = true;
        }

    }
}
