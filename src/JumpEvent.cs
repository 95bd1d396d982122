/*
 * Published when the player jumps, carrying the player's position at takeoff.
 */
using UnityEngine;

public class JumpEvent
{
    public Vector3 playerPos;
    public JumpEvent(Vector3 _playerPos)
    {
        playerPos = _playerPos;
    }
}
