/*
 * Counts hits on a block: each hit plays particles and the break sound; below hitsToBreak the art
 * shakes and shows the cracked sprite, and on reaching it the art object is destroyed.
 */
using UnityEngine;
using static ExtensionMethods;

public class BreakableBlock : MonoBehaviour
{
    public int hitsToBreak;
    private int timesHit;

    public ParticleSystem breakParticles;

    public GameObject art;

    public Animator anim;

    public Sprite crackedSprite;

    public void getHit(){
        timesHit++;
        breakParticles.Play();
        gameObject.PlayAudio("break");

        if (timesHit >= hitsToBreak){
            // Only the art object is destroyed; this GameObject and component remain.
            Destroy(art);
            return;
        }

        anim.SetTrigger("shake");
        art.GetComponent<SpriteRenderer>().sprite = crackedSprite;
    }
}
