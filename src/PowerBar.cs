using UnityEngine;
using UnityEngine.UI;

public class PowerBar : MonoBehaviour
{
    /// <summary>
    /// Shared across instances; Start resets it to full whenever any PowerBar starts.
    /// </summary>
    public static float fillAmount;
    [SerializeField]
    private Image content;
    // Start is called before the first frame update
    void Start()
    {
        fillAmount = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        HandleBar();
    }

    private void HandleBar()
    {
        content.fillAmount = fillAmount;
    }

    public static void PlusOne()
    {
        // Starts at 1, so additions only show once other code has lowered the value.
        fillAmount += 0.1f;
    }
}
