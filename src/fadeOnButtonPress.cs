/*
 * Makes a platform flash and fade when a button of the matching level is pressed, then removes the
 * platform or leaves it in place. The handler makes the platform visible and adds resetPlayer, so
 * touching it sends the player back. It then starts FlashAndVanish, which flashes red and yellow
 * for a second and fades the platform over three seconds with disappearingPlatform. After that it
 * removes both helper components and applies keepCollision and keepShadow. The occupied flag
 * ignores presses while a sequence runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class fadeOnButtonPress : MonoBehaviour
{
  private Subscription<ButtonPressEvent> buttonPressEventSubscription;
  //go inside yellow box in Inspector --> toggle to true
  public bool keepCollision = true;
  public bool keepShadow;
  private bool occupied;

  // Start is called before the first frame update
  void Start()
  {
    buttonPressEventSubscription = EventBus.Subscribe<ButtonPressEvent>(_OnButtonPressed);
    occupied = false;
  }

  void _OnButtonPressed(ButtonPressEvent e)
  {
    //level of button compared to level of platform
    if(occupied){ return; }
    // Only a platform whose parent holds a revealPlatforms with a levelOfButton equal to the event
    // level reacts. If the parent has no revealPlatforms, the platform ignores every press.
    if(transform.parent.GetComponent<revealPlatforms>() != null)
    {
        if(transform.parent.GetComponent<revealPlatforms>().levelOfButton != e.level)
        {
            return;
        }
    }
    else
    {
        return;
    }
    
    if (gameObject.GetComponent<resetPlayer>() == null)
    {
      gameObject.AddComponent<resetPlayer>();
    }
    Renderer rend = gameObject.GetComponent<Renderer>();
    rend.GetComponent<MeshRenderer>().enabled = true;
    rend.shadowCastingMode = ShadowCastingMode.On;
    occupied = true;
    StartCoroutine(FlashAndVanish(this.gameObject, rend, 1.0f));
  }

  IEnumerator FlashAndVanish(GameObject obj, Renderer rend, float duration_sec)
  {
    Color startingColor = rend.material.color;
    rend.material.color = Color.red;
    float initial_time = Time.time;
    float progress = (Time.time - initial_time) / duration_sec;

    while (progress < 1.0f)
    {
      progress = (Time.time - initial_time) / duration_sec;
      rend.material.color = Color.yellow;
      // Each loop pass takes about 0.2 seconds, so a 1-second duration gives roughly five
      // red-yellow flashes.
      yield return new WaitForSeconds(0.1f);
      rend.material.color = Color.red;
      yield return new WaitForSeconds(0.1f);
    }

    if(obj.GetComponent<disappearingPlatform>() == null)
    {
        obj.AddComponent<disappearingPlatform>();
    }
    yield return null;

    yield return StartCoroutine(obj.GetComponent<disappearingPlatform>().Disappear(3.0f));
    Destroy(obj.GetComponent<resetPlayer>());
    Destroy(obj.GetComponent<disappearingPlatform>());

    //Destroy the platform if it should no longer have collision
    if (!keepCollision)
    {
        Destroy(obj);
    }
    else
    {
        if (!keepShadow)
        {
            obj.GetComponent<MeshRenderer>().enabled = false;
        }
        else
        {
            rend.material.color = startingColor;
            rend.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
        }
    }
    occupied = false;
  }

  private void OnDestroy()
  {
    EventBus.Unsubscribe<ButtonPressEvent>(buttonPressEventSubscription);
  }
}
