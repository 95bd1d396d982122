/*
 * Carries the level of a pressed button and the button's position to ButtonPressEvent subscribers.
 */
using UnityEngine;

public class ButtonPressEvent
{
    public int level;
    public static Vector3 playerResetPos;
    public Vector3 buttonPos;

    public ButtonPressEvent(int _level, Vector3 _playerResetPos, Vector3 _buttonPos)
    {
        level = _level;
        buttonPos = _buttonPos;
    }
}
