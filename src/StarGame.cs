using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StarGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       // Any key or mouse button, held or pressed, loads the Level scene.
       if(Input.anyKey)
        {
            SceneManager.LoadScene("Level");
        }
    }
}
