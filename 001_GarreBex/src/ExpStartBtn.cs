/*
 * Start button for the experiment: a click plays a sound, sets the started flag and asks
 * U3DToWebGL to start the experiment, and the callback loads the next scene in build order.
 * Pointer enter tweens the button's scale up with an elastic ease, and pointer exit tweens it back
 * to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ExpStartBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    AudioClip audioClip;
    [SerializeField, Range(0.5f, 2f)]
    float pitch = 1;

    /// <summary>
    /// Static, so it is shared across instances and scenes, and nothing here sets it back to false.
    /// </summary>
    public static bool isExped;
    [SerializeField]
    float scaleParams = 1.05f;

    void Start()
    {
        GetComponent<Button>().AddListener(OnBtnClick);
        U3DToWebGL.GetUserName(null);
    }

    void OnBtnClick()
    {
        isExped = true;

        AudioManager.PlaySound(audioClip, pitch);
        U3DToWebGL.ExpStart(
        () =>
        {
            // Runs only when U3DToWebGL invokes this callback; for example, from build index 0 the
            // scene at index 1 loads.
            U3DToWebGL.InitIlabTime();
            SceneSkip.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1);
        });
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        System.Collections.Hashtable table = new System.Collections.Hashtable();
        // Starting from the current scale lets an exit mid-tween reverse smoothly; with the
        // default 1.05, x and y reach 1.05 while z stays 1.
        table.Add("from", transform.localScale);
        table.Add("to", new Vector3(scaleParams, scaleParams, 1));
        table.Add("time", 1);
        table.Add("easeType", iTween.EaseType.easeOutElastic);
        // iTween calls the method with this name on each step and passes the interpolated Vector3,
        // so renaming BtnScaleAnimationUpdate breaks the animation.
        table.Add("onupdate", "BtnScaleAnimationUpdate");
        iTween.ValueTo(gameObject, table);
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        System.Collections.Hashtable table = new System.Collections.Hashtable();
        table.Add("from", transform.localScale);
        table.Add("to", new Vector3(1, 1, 1));
        table.Add("time", 1);
        table.Add("easeType", iTween.EaseType.easeOutElastic);
        table.Add("onupdate", "BtnScaleAnimationUpdate");
        iTween.ValueTo(gameObject, table);
    }

    void BtnScaleAnimationUpdate(object obj)
    {
        this.GetRectTransform().localScale = (Vector3)obj;
    }
}
