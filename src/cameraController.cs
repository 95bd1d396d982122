using UnityEngine;

/// <summary>
/// Follows the player at a fixed offset, captured once in Start.
/// </summary>
public class cameraController : MonoBehaviour
{
  //reference to player object
  public GameObject player;
  private Vector3 offset;

  // Start is called before the first frame update
  void Start()
  {
    if (player != null)
    {
      //finding vector3 diff between camera and player position
      offset = transform.position - player.transform.position;
    }
  }

  // Update is called once per frame
  void LateUpdate()
  {
    // LateUpdate runs after the player has moved this frame, so the camera does not lag a frame
    // behind.
    if (player != null)
    {
      transform.position = player.transform.position + offset;
    }
  }
}
