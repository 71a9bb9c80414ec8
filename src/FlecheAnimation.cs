/*
 * Animates a UI Image by cycling through a sprite array every 0.1 seconds. A self-restarting
 * coroutine advances the index, and Update applies the sprite at that index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FlecheAnimation : MonoBehaviour
{
    public Sprite[] images;
    private int i;

    private Image image;

    void Start()
    {
        image = GetComponent<Image>();
        StartCoroutine("AnimatorMyselft");
    }

    void Update()
    {
        image.sprite = images[i];
    }

    IEnumerator AnimatorMyselft(){
        yield return new WaitForSeconds(0.1f);
        // The index wraps after the last sprite. With four images, it runs 0, 1, 2, 3, 0 and so
        // on.
        if (i < images.Length - 1 ){
            i += 1; 
        }else{
            i = 0 ;
        }
        StartCoroutine("AnimatorMyselft");
    }
}
