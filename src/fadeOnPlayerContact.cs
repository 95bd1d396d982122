/*
 * Makes a platform fade after the player lands on it, then hides it, waits, and brings it back.
 * The first contact starts DisappearAndReactivate, and the triggered flag ignores further contacts
 * until the cycle ends. The coroutine fades the platform with disappearingPlatform and removes its
 * BoxCollider. It then hides the mesh for reset_duration_sec before restoring the colour, adding a
 * new collider and showing the mesh again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Unity adds disappearingPlatform alongside this component, so the GetComponent call in
/// DisappearAndReactivate finds it.
/// </summary>
[RequireComponent(typeof(disappearingPlatform))]
public class fadeOnPlayerContact : MonoBehaviour
{
  public float fade_duration_sec = 3.0f;
  public float reset_duration_sec = 2.0f;

  bool playerOnPlatform;
  bool triggered;

  // Start is called before the first frame update
  void Start()
  {
    playerOnPlatform = false;
    triggered = false;
  }

  private void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.CompareTag("Player"))
    {
      playerOnPlatform = true;

      //trigger disappearing only once
      if (!triggered)
      {
        triggered = true;
        StartCoroutine(DisappearAndReactivate());
      }
    }
  }

  private void OnCollisionExit(Collision collision)
  {
    if (collision.gameObject.CompareTag("Player"))
    {
      playerOnPlatform = false;
    }
  }

  private IEnumerator DisappearAndReactivate()
  {
    //fade
    yield return StartCoroutine(gameObject.GetComponent<disappearingPlatform>().Disappear(fade_duration_sec));

    //transparent block
    BoxCollider platformCollider = gameObject.GetComponent<BoxCollider>();
    // If the player is standing on the platform when its collider is removed, playerController's
    // ground flag is cleared so the player falls.
    if (playerOnPlatform)
    {
      Destroy(platformCollider);
      GameObject player = GameObject.FindGameObjectWithTag("Player");
      if (player != null && player.GetComponent<playerController>() != null)
      {
        player.GetComponent<playerController>().setOnGround(false);
      }
    }
    else
    {
      Destroy(platformCollider);
    }

    //hide and wait
    gameObject.GetComponent<MeshRenderer>().enabled = false;
    yield return new WaitForSeconds(reset_duration_sec);

    //regenerate
    Color currColor = gameObject.GetComponent<Renderer>().material.color;
    gameObject.GetComponent<Renderer>().material.color = new Color(currColor.r, currColor.g, currColor.b, 255);
    gameObject.AddComponent<BoxCollider>();
    gameObject.GetComponent<MeshRenderer>().enabled = true;

    triggered = false;
  }
}
