/*
 * Finish trigger that bumps a level counter shared by all instances, publishes the new value, then
 * deactivates itself.
 */
using UnityEngine;

public class onLevelFinish : MonoBehaviour
{
  private static int level;

  void Start()
  {
    level = 1;
  }

  private void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.CompareTag("Player"))
    {
      level++; //starting at 1

      EventBus.Publish(new LevelClearedEvent(level, transform.position));
      gameObject.SetActive(false);
    }
  }
}
