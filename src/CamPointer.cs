/*
 * Camera anchor that follows the player horizontally; while the look-down input is held it slides
 * downward at five times speed until it is 10 units from the player, then stops, and on release it
 * snaps back onto the player.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CamPointer : MonoBehaviour
{
    bool lookingDown;

    public Rigidbody2D rb;

    public float speed;

    public Transform player;

    // Update is called once per frame
    void Update()
    {
        if(lookingDown && Vector2.Distance(transform.position, player.position) < 10f){
            rb.velocity = new Vector2(0f, -1f) * speed * 5;
        }
        else if(!lookingDown){
            transform.position = new Vector2(player.position.x, player.position.y);
            rb.velocity = new Vector2(0f, 0f);
        }
        else{
            rb.velocity = new Vector2(0f, 0f);
        }

        // Runs after every branch so x tracks the player even while sliding down.
        transform.position = new Vector2(player.position.x, transform.position.y);
    }

    public void lookDown(InputAction.CallbackContext context){
        if(context.performed){
            lookingDown = true;
        }
        if(context.canceled){
            lookingDown = false;
        }
    }
}
