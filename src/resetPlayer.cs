/*
 * Sends a player who touches this object back to the current spawn and publishes a DeathEvent at
 * that position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class resetPlayer : MonoBehaviour
{
  private void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.CompareTag("Player"))
    {
      //move player back to level spawn 
      collision.gameObject.transform.position = playerResetPosition.playerResetPos;
      EventBus.Publish(new DeathEvent(collision.gameObject.transform.position));
    }
  }
}
