/*
 * Plays one-shot sound effects in response to game events published on EventBus. Start subscribes
 * one handler per event type and keeps each returned Subscription, so OnDestroy can remove those
 * same objects. Each handler plays its clip at the position the event carries. When no clip is
 * assigned in the Inspector, the handler does nothing.
 */
using UnityEngine;

public class audioManager : MonoBehaviour
{
    //jump
    public AudioClip jump_audio_clip;
    /// <summary>
    /// The subscription handles are kept only to pass back to EventBus.Unsubscribe in OnDestroy.
    /// </summary>
    private Subscription<JumpEvent> jump_event_subscription;
    
    //button
    public AudioClip button_click_audio_clip;
    private Subscription<ButtonPressEvent> button_press_event_subscription;

    //finish line
    public AudioClip finish_line_audio_clip;
    private Subscription<LevelClearedEvent> level_cleared_event_subscription;

    //game over
    public AudioClip game_complete_audio_clip;
    private Subscription<RestartGameEvent> restart_game_event_subscription;

    //death
    public AudioClip death_audio_clip;
    private Subscription<DeathEvent> death_event_subscription;
    

  // Start is called before the first frame update
  void Start()
  {
    // Subscribing in Start means this object does not hear events published before its Start runs.
    jump_event_subscription = EventBus.Subscribe<JumpEvent>(_OnJump);
    button_press_event_subscription = EventBus.Subscribe<ButtonPressEvent>(_OnButtonPress);
    level_cleared_event_subscription = EventBus.Subscribe<LevelClearedEvent>(_OnLevelFinish);
    restart_game_event_subscription = EventBus.Subscribe<RestartGameEvent>(_OnGameRestart);
    death_event_subscription = EventBus.Subscribe<DeathEvent>(_OnDeathEvent);
  }

  private void _OnJump(JumpEvent e)
  {
    if(jump_audio_clip != null)
    {
        // PlayClipAtPoint makes a temporary audio source at the given point, so the sound is not
        // tied to this object's lifetime.
        AudioSource.PlayClipAtPoint(jump_audio_clip, e.playerPos);
    }
  }

  private void _OnButtonPress(ButtonPressEvent e)
  {
    if(button_click_audio_clip != null)
    {
        AudioSource.PlayClipAtPoint(button_click_audio_clip, e.buttonPos);
    }
  }

  private void _OnLevelFinish(LevelClearedEvent e)
  {
    if(finish_line_audio_clip != null)
    {
        AudioSource.PlayClipAtPoint(finish_line_audio_clip, e.finishLinePos);
    }
  }

  private void _OnGameRestart(RestartGameEvent e)
  {
    if(game_complete_audio_clip != null)
    {
        // The game-complete clip is tied to RestartGameEvent, which playerResetPosition publishes
        // once the last level is cleared.
        AudioSource.PlayClipAtPoint(game_complete_audio_clip, e.playerPos);
    }
  }
  private void _OnDeathEvent(DeathEvent e)
  {
    if(death_audio_clip != null)
    {
        AudioSource.PlayClipAtPoint(death_audio_clip, e.playerPos);
    }
  }
  /// <summary>
  /// Removes the subscriptions explicitly, so the bus stops calling handlers on this component once
  /// it is destroyed.
  /// </summary>
  private void OnDestroy()
  {
    EventBus.Unsubscribe<JumpEvent>(jump_event_subscription);
    EventBus.Unsubscribe<ButtonPressEvent>(button_press_event_subscription);
    EventBus.Unsubscribe<LevelClearedEvent>(level_cleared_event_subscription);
    EventBus.Unsubscribe<RestartGameEvent>(restart_game_event_subscription);
    EventBus.Unsubscribe<DeathEvent>(death_event_subscription);
  }
}
