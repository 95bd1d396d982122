/*
 * Counts DeathEvent publications and shows the running total in the Text component on the same
 * object, starting from zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class deathDisplayer : MonoBehaviour
{
  private Text deathText;
  private int numDeaths;
  private Subscription<DeathEvent> death_event_subscription;

  // Start is called before the first frame update
  void Start()
  {
    numDeaths = 0;
    // A Text component must sit on this GameObject, or the next line throws.
    deathText = gameObject.GetComponent<Text>();
    deathText.text = "Deaths: 0";

    death_event_subscription = EventBus.Subscribe<DeathEvent>(_OnDeathEvent);
  }

  private void _OnDeathEvent(DeathEvent e)
  {
    numDeaths++;
    deathText.text = "Deaths: " + numDeaths;
  }

  private void OnDestroy()
  {
    EventBus.Unsubscribe<DeathEvent>(death_event_subscription);
  }
}
