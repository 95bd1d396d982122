/*
 * Shows elapsed run time to two decimals in a Text component each frame until the game ends. At
 * that point it freezes the display and passes the final time on through the RestartGameEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class displayStopwatch : MonoBehaviour
{
    private float timeToDisplay;
    private float timeOfCurrRun; //time when the run started --> need to subtract from Time.time
    private Text stopwatch;
    private bool gameOver;
    private Subscription<RestartGameEvent> restart_game_event_subscription;

    void Awake()
    {
        stopwatch = gameObject.GetComponent<Text>();
        timeToDisplay = Time.time;
        timeOfCurrRun = Time.time;
        gameOver = false;

        // Subscribing in Awake places this handler ahead of gameOverDisplay's, which subscribes in
        // Start, so stopwatchTime is written before it is read.
        restart_game_event_subscription = EventBus.Subscribe<RestartGameEvent>(_OnGameRestart);
    }

    // Update is called once per frame
    void Update()
    {
        if(stopwatch != null && gameOver == false)
        {
            timeToDisplay = Time.time - timeOfCurrRun;
            stopwatch.text = timeToDisplay.ToString("n2"); //2 decimals;
        }
    }

    private void _OnGameRestart(RestartGameEvent e)
    {
        gameOver = true;
        // This writes into the shared event object, so later subscribers to the same publish see
        // the value.
        e.stopwatchTime = timeToDisplay;
    }
}
