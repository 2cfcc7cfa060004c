/*
 * Each frame, shifts MyTestImg to the right of this object's text by the measured text width,
 * scaled from reference units to screen pixels.
 */
using UnityEngine;
using UnityEngine.UI;
using GarreBex.Unity;
using GarreBex;
public class AutoFitText : MonoBehaviour
{
    [SerializeField]
    private RectTransform MyTestImg;
    Text text;
    Canvas canvas;
    CanvasScaler scaler;
    void Start()
    {
        text = GetComponent<Text>();
        canvas = transform.root.GetComponent<Canvas>();
        scaler = canvas.GetComponent<CanvasScaler>();
    }
    void Update()
    {
        float width = 0f;
        UGUIUtility.CalculateNewSize(text.font, text.text, text.fontSize, 0, 0, ref width);
        // Example: a text width of 100 plus half of a 40-wide image is 120; with a reference width
        // of 800 on a 1600-pixel canvas, that becomes 240 pixels.
        float xShouldOffset = (width+MyTestImg.rect.width/2) / scaler.referenceResolution.x * canvas.pixelRect.size.x;

        MyTestImg.transform.position = new Vector3(xShouldOffset+transform.position.x, MyTestImg.transform.position.y, MyTestImg.transform.position.z);
    }
}
