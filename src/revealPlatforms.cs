/*
 * Button that publishes a ButtonPressEvent with its level and position whenever the player touches
 * it.
 */
using UnityEngine;

public class revealPlatforms : MonoBehaviour
{
    public int levelOfButton;
  private void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.CompareTag("Player"))
    {
      EventBus.Publish(new ButtonPressEvent(levelOfButton, playerResetPosition.playerResetPos, transform.position));
    }
  }
}
