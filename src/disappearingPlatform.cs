/*
 * Fades the object's material colour to fully transparent over a given number of seconds, run as a
 * coroutine, starting from the colour cached in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class disappearingPlatform : MonoBehaviour
{
  private Renderer rend;
  private Color start;

   void Start()
   {
    rend = GetComponent<Renderer>();
     start = rend.material.color;
   }

  public IEnumerator Disappear(float duration_sec)
  {
    Transform target = transform;
    Color dest_color = Color.clear;
    float initial_time = Time.time;
    // Progress is elapsed time divided by duration. With a 3-second fade, 1.5 seconds in gives
    // 0.5, halfway to clear.
    float progress = (Time.time - initial_time) / duration_sec;

    while (progress < 1.0f)
    {
      progress = (Time.time - initial_time) / duration_sec;
      Color curr_color = Color.Lerp(start, dest_color, progress);
      if (target != null)
      {
        rend.material.color = curr_color;
      }
      yield return null;
    }

    if (target != null)
    {
       rend.material.color = dest_color;
    }

    yield return null;
  }
}
