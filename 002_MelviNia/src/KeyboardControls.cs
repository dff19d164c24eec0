/*
 * Keyboard controller for the match. Every command fires on the frame its key is released, and the
 * arrow keys build a normalized move vector. Kick and tackle both default to A, so one release
 * reports both. Pass and open pass share S and take their targets from the base-class helpers
 * using the held direction. No touch is ever blocked, and UpdateControls has nothing to do.
 */
using System;
using MelviNia.Config;
using UnityEngine;

public class KeyboardControls : InputControllerBase
{
    public KeyCode movePlayerUp = KeyCode.UpArrow;
    public KeyCode movePlayerDown = KeyCode.DownArrow;
    public KeyCode movePlayerLeft = KeyCode.LeftArrow;
    public KeyCode movePlayerRight = KeyCode.RightArrow;

    public KeyCode pass = KeyCode.S;
    public KeyCode kick = KeyCode.A;
    public KeyCode tackle = KeyCode.A;
    public KeyCode switchPlayer = KeyCode.D;
    public KeyCode powerUp = KeyCode.Space;

    public override bool IsKickCommandActive
    {
        get { return Input.GetKeyUp(this.kick); }
    }

    public override bool IsTackleCommandActive
    {
        get { return Input.GetKeyUp(this.tackle); }
    }

    public override bool IsPowerUpCommandActive
    {
        get { return Input.GetKeyUp(this.powerUp); }
    }

    public override Vector3 MovePlayerDir
    {
        get 
        {
            // Up maps to -x, down to +x, left to -z and right to +z, and opposite keys cancel out.
            // A diagonal such as up+right normalizes to about (-0.707, 0, 0.707).
            Vector3 dir = Vector3.zero;
            if (Input.GetKey(this.movePlayerUp))
                dir = dir + new Vector3(-1f, 0f, 0f);
            if (Input.GetKey(this.movePlayerDown))
                dir = dir + new Vector3(1f, 0f, 0f);
            if (Input.GetKey(this.movePlayerLeft))
                dir = dir + new Vector3(0f, 0f, -1f);
            if (Input.GetKey(this.movePlayerRight))
                dir = dir + new Vector3(0f, 0f, 1f);
            if (dir != Vector3.zero)
                dir.Normalize();
            return dir;
        }
    }

    public override void UpdateControls()
    {
        
    }

    public override bool IsPassCommandActive(out UnityPlayer targetPlayer)
    {
        // Releasing the key still reports false when no teammate lies in any search cone.
        if (Input.GetKeyUp(this.pass))
        {
            targetPlayer = this.GetPassReceiverByMoveDir();
            return targetPlayer != null;
         }
            targetPlayer = null;
            return false;
    }

    public override bool IsOpenPassCommandActive(out Vector3 targetPoint)
    {
        if (Input.GetKeyUp(this.pass))
        {
            // Always reports true on release, because a target point always exists.
            targetPoint = this.GetOpenPassTargetByMoveDir();
            return true;
        }
        targetPoint = Vector3.zero;
        return false;
    }

    public override bool IsSwitchPlayerCommandActive(out UnityPlayer desiredActivePlayer)
    {
        if (Input.GetKeyUp(this.switchPlayer))
        {
            // Reports false only if the team lookup yields no player.
            desiredActivePlayer = this.GetBestPlayerToActivate();
            return desiredActivePlayer != null;
        }
        desiredActivePlayer = null;
        return false;
    }

    public override bool IsTouchBlockedByThisController(int touchId)
    {
        return false;
    }
}
