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
        // Hidden during an enemy wave and active between waves.
        if(WaveController.enemy_wave)
        {
            gameObject.SetActive(false);
        }
        if(!WaveController.enemy_wave)
        {
            gameObject.SetActive(true);
        }
    }
}
