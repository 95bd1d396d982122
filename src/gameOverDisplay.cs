/*
 * Shows the final time when the game ends, then reloads the active scene when P is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameOverDisplay : MonoBehaviour
{
  private Text gameOverText;
  private Subscription<RestartGameEvent> restart_game_event_subscription;
  private float stopwatchTime;

  // Start is called before the first frame update
  void Start()
  {
    gameOverText = gameObject.GetComponent<Text>();
    restart_game_event_subscription = EventBus.Subscribe<RestartGameEvent>(_OnGameRestart);
  }

  void _OnGameRestart(RestartGameEvent e)
  {
    // Reads the time that displayStopwatch wrote into this same event earlier in the publish.
    stopwatchTime = e.stopwatchTime;
    if (gameOverText != null)
    {
      gameOverText.text = "Final Time: " + stopwatchTime.ToString("n2") + "\nPress P to play again and try to beat your time";
    }
    StartCoroutine(WaitForGameRestart());
  }

  IEnumerator WaitForGameRestart()
  {
    // Polls once per frame with no exit condition. Loading the scene destroys this object, which
    // ends the loop.
    while (true)
    {
      if (Input.GetKeyDown(KeyCode.P))
      {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
      }
      yield return null;
    }
  }

  private void OnDestroy()
  {
    EventBus.Unsubscribe<RestartGameEvent>(restart_game_event_subscription);
  }
}
