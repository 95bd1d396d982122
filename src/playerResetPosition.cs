/*
 * Tracks where the player respawns, moving the spawn to the start of the next level on each clear
 * and ending the game after the last level. Levels are the children of a GameObject named Levels,
 * taken in child order.
 */
using UnityEngine;

public class playerResetPosition : MonoBehaviour
{
  public static Vector3 playerResetPos;
  private Subscription<LevelClearedEvent> level_cleared_event_subscription;

  // Start is called before the first frame update
  void Start()
  {
    level_cleared_event_subscription = EventBus.Subscribe<LevelClearedEvent>(_OnLevelCleared);
    playerResetPos = new Vector3(0, 0.75f, 0);
  }

  private void _OnLevelCleared(LevelClearedEvent e)
  {
    int indexOfLvl = e.currentLevel - 1;

    GameObject levelsFolder = GameObject.Find("Levels");
    int numLevelsInScene = levelsFolder.transform.childCount;

    if (e.currentLevel > numLevelsInScene){
        playerResetPos = new Vector3(0, 0.75f, 0);
        EventBus.Publish(new RestartGameEvent(transform.position));
    }
    else{
        // The child index is currentLevel-1. Clearing level 1 publishes 2, so the spawn becomes
        // child 1's position plus 0.75 up.
        playerResetPos = levelsFolder.transform.GetChild(indexOfLvl).transform.position + new Vector3(0, 0.75f, 0);
    }

    //teleport to beginning after reaching the final level
    if(e.currentLevel == 6){
        this.gameObject.transform.position = playerResetPos;
    }
  }

    private void OnDestroy()
    {
        EventBus.Unsubscribe<LevelClearedEvent>(level_cleared_event_subscription);
    }
}
