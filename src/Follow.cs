/*
 * Steering for a flying enemy that finds the Player in Awake and, each physics step, picks a force
 * by distance band: approach inside detectDistance, brake just inside offsetDistance, retreat when
 * closer, otherwise drift randomly. Speed is capped at maxSpeed after every step, and it also
 * drifts when the Player is inactive.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public float acceleration;

    public float maxSpeed;

    public float detectDistance;

    public float offsetDistance;

    public GameObject target;

    public Rigidbody2D rb;

    public Animator anim;

    bool hasAgro;

    public void Awake(){
        target = GameObject.FindGameObjectWithTag("Player");
    }

    void FixedUpdate()
    {
        // Reset every step, so agro is true only on the step in which pursuit starts.
        if(anim != null){ anim.SetBool("agro", false);}

        if(target.activeSelf){
            if (Vector2.Distance(transform.position, target.transform.position) < detectDistance &&
            Vector2.Distance(transform.position, target.transform.position) > offsetDistance)
            {
            if(!hasAgro && anim != null)
                {
                    hasAgro=true;
                    anim.SetBool("agro", true);
                }
                // The force grows with the offset vector, so farther targets pull harder.
                rb.AddForce((target.transform.position - transform.position) * acceleration);
            }
            else if (Vector2.Distance(transform.position, target.transform.position) > offsetDistance - 1f && Vector2.Distance(transform.position, target.transform.position) < offsetDistance)
            {
                // Braking band, offsetDistance - 1 to offsetDistance: with offsetDistance 3, a
                // distance of 2.5 lands here and 1.5 in the retreat band below; the force opposes
                // current velocity.
                rb.AddForce(-rb.velocity);
            }
            else if(Vector2.Distance(transform.position, target.transform.position) < offsetDistance - 1f)
            {
                rb.AddForce((transform.position - target.transform.position) * acceleration);
            }
            else
            {
                // Reached beyond detectDistance or exactly on a band edge; clearing hasAgro lets
                // the agro flag fire again on the next approach.
                hasAgro=false;
                rb.AddForce(-rb.velocity/1.25f);
                // onUnitSphere is a 3D vector; only its x and y act on the 2D body.
                rb.AddRelativeForce(Random.onUnitSphere*3);
            }
            rb.velocity = Vector2.ClampMagnitude(rb.velocity, maxSpeed);
        }
        else{
            //wander
            rb.AddForce(-rb.velocity/1.25f);
            rb.AddRelativeForce(Random.onUnitSphere*3);
        }
        rb.velocity = Vector2.ClampMagnitude(rb.velocity, maxSpeed);
    }
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, detectDistance);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, offsetDistance);
    }
    
}
