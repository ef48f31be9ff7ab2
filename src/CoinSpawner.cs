/*
 * Spawns at most one coin here each time a wave ends; please_spawn latches after the attempt and
 * re-arms when the next wave starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinSpawner : MonoBehaviour
{
    public GameObject coin;
    public bool please_spawn;

    void Start()
    {
        please_spawn = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(!WaveController.enemy_wave && please_spawn== true){
            SpawnCoin();
            please_spawn = false;
        }
        if(WaveController.enemy_wave == true && !please_spawn){
            please_spawn = true;
        }
    }
    void SpawnCoin()
    {
        // Integer Range(0, 5) yields 0 to 4, and only 2, 3 or 4 spawn a coin, so the chance is 3
        // in 5.
        if (Random.Range(0, 5) > 1){
            Instantiate(coin, new Vector2(transform.position.x, transform.position.y), Quaternion.identity);
        }
    }
}
