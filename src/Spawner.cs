/*
 * Spawns one enemy as soon as the shared wave flag turns on. A coroutine then adds another every
 * spawn_speed seconds while spawning stays set, and skips a spawn while the player is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject enemy;

    public float spawn_speed = 2.9f;
    public bool spawning;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(WaveController.enemy_wave && !spawning)
        {
        spawning =true;
        Instantiate(enemy,new Vector2(transform.position.x, transform.position.y),Quaternion.identity);
        StartCoroutine(Spawn());
        }
        if(!WaveController.enemy_wave)
        {
            // Clearing the flag lets the coroutine's loop exit after its current wait.
            spawning = false;
        }
    }

    IEnumerator Spawn()
    {
        while(spawning)
        {
            yield return new WaitForSeconds(spawn_speed);
            if(spawning && !Player_control.Is_Hidden){
            Instantiate(enemy,new Vector2(transform.position.x, transform.position.y),Quaternion.identity);
            }   
        }
    }
}
