/*
 * Health holder for enemies: Damage plays a hit sound, subtracts health and flashes the sprite
 * through a material float, and once health reaches zero or below starts a death sequence that
 * stops physics, plays effects and destroys the object after deathLength.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static ExtensionMethods;

public class Enemy : MonoBehaviour
{
    public int maxHealth;
    private float flashTime = 0.15f;

    public float deathLength;

    float currHealth;

    public Animator anim;

    public ParticleSystem bodyParticle;

    public string deathNoise;

    // Start is called before the first frame update
    void Start()
    {
        currHealth = maxHealth;
    }

    public void Damage(float amount)
    {
        gameObject.PlayAudio("enemy hit");
        currHealth -= amount;
        StartCoroutine(Flash(flashTime));

        if (currHealth <= 0)
        {
            StartCoroutine(Die());
        }
    }

    public IEnumerator Flash(float duration){

        GetComponent<SpriteRenderer>().material.SetFloat("FlashTime", 2f);

        // The flash lasts flashTime, 0.15 s of scaled time, before the material float returns to
        // 0.
        yield return new WaitForSeconds(duration);

        GetComponent<SpriteRenderer>().material.SetFloat("FlashTime", 0f);
    }

    public IEnumerator Die(){
        gameObject.GetComponent<Rigidbody2D>().simulated = false;
        if(anim != null){anim.SetBool("death", true);}

        if (bodyParticle != null){
            // Particle deaths hide the sprite so only the burst is seen.
            GetComponent<SpriteRenderer>().enabled = false;
            bodyParticle.Play();
        }
        if (deathNoise != null){
            gameObject.PlayAudio(deathNoise);
        }
        // Realtime wait, so the delay is unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(deathLength);
        Destroy(gameObject);
    }
}
