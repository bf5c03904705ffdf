/*
 * Drives the second player from W, A and D with force-based walking, speed caps, per-step
 * horizontal damping and body and head poses that follow velocity. Landing on a floor-tagged
 * object or on Player1 re-enables jumping, and a death-tagged contact resets the level through
 * GameLogic. The static atDoor flag reports this player standing in the p2Door trigger.
 */
using UnityEngine;

public class p2Logic : MonoBehaviour
{
    public Rigidbody2D playerRB;
    public GameObject playerObject;
    public bool canJump;
    public static bool atDoor;
    public Animator walkingAnimator;
    public GameObject playerHead;
    public AudioSource jump;

    public GameLogic gameLogicScript;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("d"))
        {
            // D pushes along negative transform.right and A along positive; 2000 × deltaTime gives
            // about 33 force units per frame at 60 fps.
            playerRB.AddForce((-transform.right) * 2000 * Time.deltaTime);

        }
        if (Input.GetKey("a"))
        {
            playerRB.AddForce((transform.right) * 2000 * Time.deltaTime);
        }

        // A jump needs a prior contact, and the flag stays cleared until the next floor or Player1
        // contact.
        if (Input.GetKeyDown("w") && canJump == true)
        {
            playerRB.AddForce((transform.up) * 350);
            canJump = false;
            jump.Play();
        }

        if (playerRB.velocity.x > 10f)
        {
            playerRB.velocity = new Vector2(10f, playerRB.velocity.y);
        }
        if (playerRB.velocity.x < -10f)
        {
            playerRB.velocity = new Vector2(-10f, playerRB.velocity.y);
        }
        if (playerRB.velocity.y > 7f)
        {
            playerRB.velocity = new Vector2(playerRB.velocity.x, 7f);
        }

        //horizontal animations
        if (playerRB.velocity.x > 0.5f)
        {
            playerObject.transform.localEulerAngles = new Vector3(-90f, 270f, 0f);
            walkingAnimator.SetBool("walking", true);
        }
        else if (playerRB.velocity.x < -0.5f)
        {
            playerObject.transform.localEulerAngles = new Vector3(-90f, 90f, 0f);
            walkingAnimator.SetBool("walking", true);
        }
        else
        {
            walkingAnimator.SetBool("walking", false);
            playerObject.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
        }

        //head animations
        if (playerRB.velocity.y > 0.5f)
        {
            playerHead.transform.localEulerAngles = new Vector3(-30f, 0f, 0f);
        }
        else if (playerRB.velocity.y < -0.5f)
        {
            playerHead.transform.localEulerAngles = new Vector3(30f, 0f, 0f);
        }
        else
        {
            playerHead.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("adf");
        // Any contact with Player1 also re-enables jumping, including standing on top of it.
        if (col.gameObject.tag == "floor" || col.gameObject.name == "Player1")
        {
            canJump = true;
        }
        if (col.gameObject.tag == "death")
        {
            gameLogicScript.resetLevel();
        }
    }

    void FixedUpdate()
    {
        // Multiplying by 0.9 each physics step makes x speed decay geometrically, for example 5 to
        // 4.5 to 4.05.
        playerRB.velocity = new Vector2(playerRB.velocity.x * 0.9f, playerRB.velocity.y);

    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.name == "p2Door")
        {
            atDoor = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        // Any trigger exit clears the shared flag, even from a trigger other than p2Door.
        atDoor = false;
    }
}
