/*
 * Walks an enemy along x toward the Player-tagged object, standing idle while the player is
 * hidden. It is removed shortly after touching the player, or after a random delay once the shared
 * wave flag turns off. Update re-reads the player's position and hidden state first, so FindPlayer
 * and walk use the same frame's values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_controller : MonoBehaviour
{
    
    public float speed = 1f;

    private Animator animator;
    private AudioSource audio;
    private bool walk_right;

    private float player_pos;
    private bool player_hidden;
    private bool wait_for_destroy;

    void Start()
    {
        animator = GetComponent<Animator>();
        audio = GetComponent<AudioSource>();
        
    }

    // Update is called once per frame
    void Update()
    {  	
       player_pos = GameObject.FindGameObjectWithTag("Player").transform.position.x;
       player_hidden = Player_control.Is_Hidden;
       FindPlayer();
       walk();
       timeup();
    }

    void FindPlayer()
    {
        // When both x positions are equal neither branch runs, so the previous direction is kept.
        if(transform.position.x < player_pos && !player_hidden)
        {
            walk_right = true;
            animator.SetBool("walk_right",true);
        }
        if(transform.position.x > player_pos && !player_hidden)
        {
            walk_right = false;
            animator.SetBool("walk_right",false);
        }
        if(player_hidden)
        {
            animator.SetBool("idle",true);
        }
        else
        {
            animator.SetBool("idle",false);
        }

    }
    void walk()
    {
        if(walk_right == true && !player_hidden)
        {
            transform.Translate(Vector3.right * speed * Time.deltaTime);
        }
        if(!walk_right && !player_hidden)
        {
            transform.Translate(Vector3.left * speed * Time.deltaTime);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag =="Player")
        {
        // Untagging stops the player's Enemy collision check from ending the game while this enemy
        // dies.
        transform.gameObject.tag ="Untagged";
        audio.Play();
        animator.SetBool("dead",true);
        StartCoroutine(Destroy());
        Debug.Log("Hit");
        }
    }
    void timeup()
    {
        if(!WaveController.enemy_wave && !wait_for_destroy)
        {
            animator.SetBool("dead",true);
            // This latch makes the death animation and coroutine start only once, not on every
            // frame after the wave ends.
            wait_for_destroy = true;
            StartCoroutine(Destroy_slow());
        }
    }
    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
    IEnumerator Destroy_slow()
    {
        // Integer Range(1, 3) gives 1 or 2 seconds, which staggers the removals.
        yield return new WaitForSeconds(Random.Range(1,3));
        Destroy(gameObject);
    }
}
