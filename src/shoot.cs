/*
 * Turret timer: while the Player is active and within shootRange, shootSpeed counts down and each
 * time it runs out a bullet is spawned at shootPoint and the countdown restarts.
 */
using UnityEngine;

public class shoot : MonoBehaviour
{
    public GameObject bullet;
    public float shootSpeed;
    public Transform shootPoint;
    GameObject target;

    public float shootRange;
    float shootTimer;

    void Awake(){
        target = GameObject.FindGameObjectWithTag("Player");
        // Starts full, so the first shot comes shootSpeed seconds after the player enters range.
        shootTimer = shootSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if(target.activeSelf && Vector2.Distance(transform.position, target.transform.position) < shootRange){
            shootTimer -= Time.deltaTime;
            if(shootTimer <= 0){
                shootTimer = shootSpeed;
                Shoot();
            }
        }
    }

    public void Shoot()
    {
        // Identity rotation; the bullet aims itself when it is created.
        Instantiate(bullet, shootPoint.position, Quaternion.identity);
    }
}
