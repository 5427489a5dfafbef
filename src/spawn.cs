/*
 * Spawner timer: while the Player is active and within spawnRange, spawnSpeed counts down; each
 * expiry raises the spawn animation flag, and a coroutine creates the enemy 0.4 s later and lowers
 * the flag again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class spawn : MonoBehaviour
{
    public GameObject enemy;
    public float spawnSpeed;
    public Transform position;
    GameObject target;

    public float spawnRange;
    float spawnTimer;
    public Animator anim;

    void Awake(){
        target = GameObject.FindGameObjectWithTag("Player");
        spawnTimer = spawnSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if(target.activeSelf && Vector2.Distance(transform.position, target.transform.position) < spawnRange){
            // Time out of range is not counted: the timer keeps its remaining value until the
            // player returns.
            spawnTimer -= Time.deltaTime;
            if(spawnTimer <= 0){
                spawnTimer = spawnSpeed;
                anim.SetBool("spawn", true);
                StartCoroutine(Spawn());
            }
        }
    }

    public IEnumerator Spawn()
    {
        yield return new WaitForSeconds(0.4f);
        Instantiate(enemy, position.position, Quaternion.identity);
        anim.SetBool("spawn", false);
    }
}
