/*
 * Carries the next level number and the finish line position, published when a level is cleared.
 */
using UnityEngine;
public class LevelClearedEvent
{
    public Vector3 finishLinePos;
    public int currentLevel = 1;

    public LevelClearedEvent(int _currentLevel, Vector3 _finishLinePos)
    {
        currentLevel = _currentLevel;
        finishLinePos = _finishLinePos;
    }
}
