/*
 * Runs in the editor too, so each gizmo draw sets the sprite to images[version - 1] when there is
 * more than one image, version 1–3 picking entries 0–2.
 */
using UnityEngine;

[ExecuteAlways]
public class DecorObject : MonoBehaviour
{
    public Sprite[] images;
    [Range(1, 3)]
    public int version;

    public SpriteRenderer sR;



    private void OnDrawGizmos()
    {
        if(images.Length > 1 && sR != null){
            sR.sprite = images[version-1];
        }
    }
}
