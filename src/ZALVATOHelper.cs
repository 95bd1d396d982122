/*
 * Caps the frame rate at 60 on Awake and turns vsync off, since Unity ignores targetFrameRate
 * while vsync is on.
 */
using UnityEngine;

public class ZALVATOHelper : MonoBehaviour
{
    void Awake()
    {
        ConfigureGame();
    }

    void ConfigureGame()
    {
        Debug.Log("Setting desired framerate to 60fps. Disabling vsync.");
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
    }
}
