/*
 * Coin adds one to the player's score and plays its sound when an object tagged "Player" enters
 * its trigger, then removes itself 0.3 seconds later; during an enemy wave it removes itself
 * untouched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour
{
    AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (WaveController.enemy_wave)
        {
            StartCoroutine(Destroy());
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            Player_control.score += 1;
            audio.Play();
            StartCoroutine(Destroy());
        }
        
    }

    IEnumerator Destroy()
    {
        // The delay lets the pickup sound play before destroying the object also removes its
        // AudioSource.
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
}
