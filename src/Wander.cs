/*
 * Patrol movement: starts walking left at speed and, each physics step, turns around when the
 * ledge checker finds no ground within 0.5 or touches ground within 0.1 on either of the first two
 * ground layers.
 */
using UnityEngine;

public class Wander : MonoBehaviour
{
    public LayerMask[] groundLayers;

    public Transform ledgeChecker;

    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(-speed, 0);
    }

    void FixedUpdate()
    {
        // Both checks index groundLayers[0] and [1], so the array needs at least two entries.
        bool hittingLedge = !Physics2D.OverlapCircle(ledgeChecker.position, 0.5f, groundLayers[0]) && !Physics2D.OverlapCircle(ledgeChecker.position, 0.5f, groundLayers[1]);
        bool hittingWall = Physics2D.OverlapCircle(ledgeChecker.position, 0.1f, groundLayers[0]) || Physics2D.OverlapCircle(ledgeChecker.position, 0.1f, groundLayers[1]);
        if(hittingLedge || hittingWall){
            SwitchDirection();
        }
    }

    public void SwitchDirection()
    {
        transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
        // Negating x velocity keeps speed and vertical motion; flipping localScale also mirrors
        // any children.
        GetComponent<Rigidbody2D>().velocity = new Vector2(-GetComponent<Rigidbody2D>().velocity.x, GetComponent<Rigidbody2D>().velocity.y);
    }
}
