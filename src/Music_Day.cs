using UnityEngine;

public class Music_Day : MonoBehaviour
{
    AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        // Both tracks play from the start and only mute toggles, so switching waves never restarts
        // either track.
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!WaveController.enemy_wave)
            audio.mute = false;
        else audio.mute = true;
    }
}
