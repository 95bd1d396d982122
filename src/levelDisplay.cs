/*
 * Shows the current level number in a Text component, starting at 1 and updating on each
 * LevelClearedEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelDisplay : MonoBehaviour
{
  private Text levelText;
  private int level;
  private Subscription<LevelClearedEvent> level_cleared_event_subscription;

  // Start is called before the first frame update
  void Start()
  {
    levelText = gameObject.GetComponent<Text>();
    levelText.text = "Level: 1";

    level_cleared_event_subscription = EventBus.Subscribe<LevelClearedEvent>(_OnLevelCleared);
  }

  private void _OnLevelCleared(LevelClearedEvent e)
  {
    // currentLevel is already the next level, so clearing level 1 shows Level: 2.
    level = e.currentLevel;
    levelText.text = "Level: " + level;
  }

  private void OnDestroy()
  {
    EventBus.Unsubscribe<LevelClearedEvent>(level_cleared_event_subscription);
  }
}
