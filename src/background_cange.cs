using UnityEngine;

public class background_cange : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Hidden during an enemy wave and shown between waves; the object stays active so Update keeps running.
        if(WaveController.enemy_wave)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        if(!WaveController.enemy_wave)
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
