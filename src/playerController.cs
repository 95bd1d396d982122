using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Sets velocity directly on the ground and steers by force in the air.
/// </summary>
public class playerController : MonoBehaviour
{
  public float groundSpeed;
  public float airSpeed;
  public float height;
  private Rigidbody rb;
  private bool onGround;
  private float movementX;
  private float movementY;
  private bool jumping;
  /// <summary>
  /// Time of the last jump, used to restore grounding after 0.5s of contact.
  /// </summary>
  private float timeOfJump; //prevent from spamming space to bunny hop

  private Subscription<RestartGameEvent> restart_game_event_subscription;

  // Start is called before the first frame update
  void Start()
  {
    rb = GetComponent<Rigidbody>();
    onGround = true;
    jumping = false;
    timeOfJump = 0f;

    restart_game_event_subscription = EventBus.Subscribe<RestartGameEvent>(_OnGameRestart);
  }

  private void OnMove(InputValue movementValue)
  {
    Vector2 movementVector = movementValue.Get<Vector2>();
    movementX = movementVector.x;
    movementY = movementVector.y;
  }

  private void Update()
  {
    if (onGround)
    {
      Vector3 direction = new Vector3(movementX, 0, movementY); //ground only
      // Overwrites velocity each frame on the ground, so momentum from forces does not carry over.
      rb.velocity = direction * groundSpeed;

      //space for jump
      if (Input.GetKeyDown(KeyCode.Space))
      {
        EventBus.Publish(new JumpEvent(transform.position));
        timeOfJump = Time.time;
        Vector3 jump = new Vector3(0, 10, 0); //arbitrary height
        // A single impulse of 10 * height force units applied in one frame.
        rb.AddForce(jump * height);
        onGround = false;

        //allow jump to work
        jumping = true;
      }
    }
  }

  void FixedUpdate()
  {
    //check if player falls off map and respawn at origin
    if (transform.position.y < -18)
    {
      gameObject.transform.position = playerResetPosition.playerResetPos;
      EventBus.Publish(new DeathEvent(gameObject.transform.position));
    }

    Vector3 direction = new Vector3(movementX, 0, movementY);
    if (!onGround)
    {
      // Air control is a force scaled by groundSpeed * airSpeed, applied every physics step.
      direction.x *= groundSpeed * airSpeed;
      direction.z *= groundSpeed * airSpeed;
      rb.AddForce(direction);
    }
  }

  private void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.CompareTag("Ground"))
    {
      // Only a contact with an exactly upward normal counts as landing; hitting the underside or a
      // side does not.
      if (collision.GetContact(0).normal != Vector3.up) { return; } //if the collider makes contact with the bottom of the ground (from below), we ignore it and start falling
      onGround = true;
      jumping = false;
    }
  }

  //regain onGround if this stays true for X seconds since jumping should be false
  private void OnCollisionStay(Collision collision)
  {
    if (collision.gameObject.CompareTag("Ground"))
    {
      if (collision.GetContact(0).normal == Vector3.up)
      {
        if (!jumping) { onGround = true; }
        // Restores grounding if contact stays upward 0.5s after a jump, in case the landing event
        // was missed.
        if (Time.time - timeOfJump > 0.5)
        {
          onGround = true;
          jumping = false;
        }
      }
    }
  }

  private void OnCollisionExit(Collision collision)
  {
    if (collision.gameObject.CompareTag("Ground"))
    {
      // Leaving any Ground object clears onGround, even while still standing on another.
      onGround = false;
    }
  }

  /// <summary>
  /// Lets platforms that remove their collider drop the player.
  /// </summary>
  public void setOnGround(bool _ground)
  {
    onGround = _ground;
  }

  void _OnGameRestart(RestartGameEvent e)
  {
    //stop Rigidbody
    rb.velocity = Vector3.zero;
    // Adding a zero force has no effect; the velocity reset above stops the body.
    rb.AddForce(Vector3.zero);

    //disable controller for player input
    gameObject.GetComponent<playerController>().enabled = false; //in update, check for keypresses
  }

  private void OnDestroy()
  {
    EventBus.Unsubscribe<RestartGameEvent>(restart_game_event_subscription);
  }
}
