using UnityEngine;

public class Music_Night : MonoBehaviour
{
    AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        // Opposite of the day track, so exactly one of the two is audible at any time.
        if (WaveController.enemy_wave)
            audio.mute = false;
        else audio.mute = true;
    }
}
