/*
 * Removes its GameObject when the level numbered levelToClear is cleared.
 */
using UnityEngine;

public class destroyOnLevelFinish : MonoBehaviour
{
  public int levelToClear;
  private Subscription<LevelClearedEvent> level_cleared_event_subscription;

  // Start is called before the first frame update
  void Start()
  {
    level_cleared_event_subscription = EventBus.Subscribe<LevelClearedEvent>(_OnLevelCleared);
  }

  private void _OnLevelCleared(LevelClearedEvent e)
  {
    // currentLevel arrives already incremented, so subtracting one gives the level just finished.
    // For example, finishing level 2 publishes 3, and 3-1 matches levelToClear 2.
    if(e.currentLevel-1 == levelToClear){
        Destroy(this.gameObject);
    }
  }

    private void OnDestroy()
    {
        EventBus.Unsubscribe<LevelClearedEvent>(level_cleared_event_subscription);
    }
}
