/*
 * Published when the player is sent back to spawn, carrying the new position.
 */
using UnityEngine;

public class DeathEvent
{
    public Vector3 playerPos;
    public DeathEvent(Vector3 _playerPos)
    {
        playerPos = _playerPos;
    }
}
