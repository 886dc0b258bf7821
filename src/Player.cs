/*
 * Drives the player each physics step. It reads the movement axes, opens the touched object's
 * choice menu when Interact reads exactly 1, works out a facing direction, sets the matching
 * animator bools and sets the velocity. It holds the favor score that people and the church
 * change. Each frame it loads Lose at favor -1 or below or from day 11, otherwise Win at favor 1
 * or above. resetPosition returns it to where Start found it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player : MonoBehaviour {
	private Direction direction = Direction.DOWN;
	private Direction prevDirection = Direction.DOWN;

    [SerializeField]
    private float speed;

    private Rigidbody2D playerRigidBody;

    private Animator animator;

    public float favor;

    private bool interacting;

    /// <summary>
    /// Set and cleared by the interact trigger's collider, and a non-null value lets the menu open.
    /// </summary>
    public Collider2D touching;

    private Vector2 startPos;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator> ();
		SetAllAnimationTriggersFalse ();
        playerRigidBody = GetComponent<Rigidbody2D>();
        favor = 0;
        startPos = transform.position;
	}

    public void resetPosition() {
        transform.position = startPos;
    }

	void FixedUpdate() {
		float horizontal = Input.GetAxis ("Horizontal");
		float vertical = Input.GetAxis ("Vertical");


        // Exact comparison, so only full axis deflection counts as interacting.
        interacting = Input.GetAxis("Interact") == 1;

        if (interacting && touching != null) {
            Interactable i = touching.gameObject.GetComponent<Interactable>();
            i.displayChoices();
            Debug.Log("Iteracting");
        }

        

        // Saves the last moving direction before updating, so the idle animation faces the way the
        // player last walked.
        if (direction != Direction.IDLE) {
			prevDirection = direction;
		}

        setDirection(horizontal, vertical);
		HandleAnimation (direction);

        playerRigidBody.velocity = GetMovement(horizontal, vertical);
    }

    public enum Direction {
        UP, DOWN, LEFT, RIGHT, IDLE
    }

    private void setDirection(float horizontal, float vertical) {
        if (horizontal == 0 && vertical == 0)
        {
            direction = Direction.IDLE;
        }
        else if (Mathf.Abs(horizontal) > Mathf.Abs(vertical))
        {
            if (horizontal < 0)
            {
                this.direction = Direction.LEFT;
            }
            else if (horizontal > 0)
            {
                this.direction = Direction.RIGHT;
            }
        }
        else {
            if (vertical > 0)
            {
                this.direction = Direction.UP;
            }
            else if (vertical < 0)
            {
                this.direction = Direction.DOWN;
            }            
        }
        Debug.Log("facing " + direction);
    }

    private void HandleAnimation(Direction direction) {
        // Clears every walk and idle bool first, so only one state bool is true afterwards.
        SetAllAnimationTriggersFalse();

        switch (direction)
        {

            case Direction.DOWN:
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
                animator.SetBool("WalkingDown", true);
                break;
            case Direction.LEFT:
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
                animator.SetBool("WalkingLeft", true);
                break;
            case Direction.RIGHT:
                // Only a rightward walk flips the sprite horizontally, and every other case resets
                // the flip.
                gameObject.GetComponent<SpriteRenderer>().flipX = true;
                animator.SetBool("WalkingRight", true);
                break;
            case Direction.UP:
                gameObject.GetComponent<SpriteRenderer>().flipX = false;
                animator.SetBool("WalkingUp", true);
                break;
            case Direction.IDLE:

                Debug.Log("Idle Animation");
                // prevDirection is only copied from a non-idle direction and starts as DOWN, so
                // one of the four names is always chosen.
                string idleDirection = string.Empty;

                switch (prevDirection)
                {
                    case Direction.DOWN:
                        idleDirection = "Down";
                        break;
                    case Direction.UP:
                        idleDirection = "Up";
                        break;
                    case Direction.LEFT:
                        idleDirection = "Left";
                        break;
                    case Direction.RIGHT:
                        idleDirection = "Right";
                        break;
                    default:
                        break;
                }
                                
                animator.SetBool("Idle" + idleDirection, true);
                break;
        }
    }

    private void turnOffIdles() {
        animator.SetBool("IdleUp", false);
        animator.SetBool("IdleDown", false);
        animator.SetBool("IdleLeft", false);
        animator.SetBool("IdleRight", false);
    }

	private void SetAllAnimationTriggersFalse() {
		animator.SetBool ("WalkingUp", false);
		animator.SetBool ("WalkingDown", false);
		animator.SetBool ("WalkingLeft", false);
		animator.SetBool ("WalkingRight", false);
		animator.SetBool ("Idle", false);
        animator.SetBool ("IdleLeft", false);
        animator.SetBool ("IdleRight", false);
        animator.SetBool ("IdleUp", false);
        animator.SetBool ("IdleDown", false);
    }

    public bool Interacting
    {
        get
        {
            return interacting;
        }
    }

    private Vector2 GetMovement(float horizontal, float vertical) {
        // Rejects input outside -1 to 1. For example, horizontal 0.5 with speed 4 gives an x
        // velocity of 2.
        if (-1 > horizontal || horizontal > 1 || -1 > vertical || vertical > 1) {
            throw new ArgumentOutOfRangeException("Improper movement input, require axis's between -1 and 1");
        }        
        Vector2 movement = new Vector2(0,0);
        movement.x += horizontal * speed;
        movement.y += vertical * speed;

        return movement;
    }

    public float GetFavor() {
        return favor;
    }

	// Update is called once per frame
	void Update () {
        // A lower y gives a higher sorting order, drawing the player in front of things above it,
        // the same rule Church and Person use.
        this.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(this.transform.position.y * 100) * -1 ;


        // Losing is checked first, so reaching day 11 with favor at 1 or above still loads Lose.
        if (favor <= -1 || GameObject.FindGameObjectWithTag("World").GetComponent<World>().GetTime()[0] >= 11)
        {
            Debug.Log("YOU LOSE");
            SceneManager.LoadScene("Lose");
        }
        else if(favor >= 1)
        {
            Debug.Log("YOU WIN");
            SceneManager.LoadScene("Win");

        }
    }
}
