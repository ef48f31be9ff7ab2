using UnityEngine;
using UnityEngine.UI;

public class Bar : MonoBehaviour
{
    /// <summary>
    /// Static, so every Bar instance shows the same value and PlusOne reaches them all.
    /// </summary>
    public static float fillAmount;
    [SerializeField]
    private Image content;
    // Start is called before the first frame update
    void Start()
    {
        fillAmount = 0.01f;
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
        // No clamp; Image.fillAmount treats values past 1 as full, so after ten calls from 0.01
        // the bar shows full.
        fillAmount += 0.1f;
    }
}
