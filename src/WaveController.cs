using UnityEngine;
using UnityEngine.UI;

public class WaveController : MonoBehaviour
{
    public static bool enemy_wave = false;
    public float wavetime;
    public float enemytime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The bar drains at wavetime per second between waves, e.g. 0.1 empties it in 10 s; the
        // wave then refills at enemytime until 1.
        if(!enemy_wave){
        PowerBar.fillAmount -= wavetime * Time.deltaTime;
        }
        if(!enemy_wave && PowerBar.fillAmount <= 0){
            enemy_wave = true;
        }
        if(enemy_wave){
            PowerBar.fillAmount += enemytime * Time.deltaTime;
        }
        if(enemy_wave && PowerBar.fillAmount >= 1){
            enemy_wave = false;
        }

    }
}
