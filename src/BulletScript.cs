/*
 * Projectile that, on creation, aims once at the object tagged Player, flies in a straight line at
 * speed, and is destroyed on touching Player or Level objects or after four seconds.
 */
using UnityEngine;
using static ExtensionMethods;

public class BulletScript : MonoBehaviour
{
    Transform target;

    Rigidbody2D rb;

    float liveTime = 4f;

    public float speed;

    Vector2 direction;

    void Awake(){
        rb = GetComponent<Rigidbody2D>();
        target = GameObject.FindGameObjectWithTag("Player").transform;
        direction = target.position - transform.position;
        rb.velocity = direction.normalized * speed;
        // Angle of the reversed direction in degrees, plus 90: aiming along +x gives 180 + 90 =
        // 270.
        float rot = Mathf.Atan2( -direction.y, -direction.x) * 180 / Mathf.PI;
        transform.rotation = Quaternion.Euler(0,0,rot+90);
    }

    public void OnTriggerStay2D(Collider2D collision){
        if(collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Level")){
            Destroy(gameObject);
        }
    }

    public void Update(){
        liveTime -= Time.deltaTime;
        if(liveTime <= 0){
            Destroy(gameObject);
        }
    }
}
