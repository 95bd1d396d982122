/*
 * Signals the end of the run; subscribers can write stopwatchTime for later subscribers to read.
 */
using UnityEngine;
public class RestartGameEvent
{
    public float stopwatchTime;
    public Vector3 playerPos;
    
    public RestartGameEvent(Vector3 _playerPos)
    {
        playerPos = _playerPos;
    }
}
