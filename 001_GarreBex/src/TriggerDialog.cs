/*
 * Entering the trigger shows a text, locks first-person control, disables this trigger and moves
 * the view to a fixed pose; clicking the target object then plays each bubble dialog in order.
 * After the last bubble the text is hidden, control returns and every dialog's NavFinding starts
 * walking.
 */
using UnityEngine;
using UnityEngine.UI;
using GarreBex.Unity;

public class TriggerDialog : MonoBehaviour
{
    [SerializeField]
    private GameObject go;
    [SerializeField]
    private BubbleDialog[] dialogs;
    [SerializeField]
    private Text text;
    [Space]
    [SerializeField]
    [Header("FPS固定视角")]
    private Transform state_fps_dialog;

    /// <summary>
    /// Index of the current bubble; OnComplete advances it after each bubble is clicked through.
    /// </summary>
    private int index;

    private void OnTriggerEnter(Collider col)
    {
        text.Show();
        FirstPersonController.Instance.enabled = false;
        SingleClickBasedRay.debug = true;
        GetComponent<Collider>().enabled = false;
        FirstPersonController.Instance.LerpToBy(state_fps_dialog, () =>
        {
            DllWraper.AddListener(go, () =>
            {
                // The object's collider is turned off first so a second click cannot restart the
                // sequence.
                go.GetComponent<Collider>().enabled = false;
                Bobing(0);
            });
        });
    }

    /// <summary>
    /// 播放气泡讲话
    /// </summary>
    /// <param name="index"></param>
    private void Bobing(int index)
    {
        dialogs[index].StartBobing();
        dialogs[index].OnClick(OnComplete);
    }

    private void OnComplete()
    {
        index++;
        if (index < dialogs.Length)
        {
            Bobing(index);
        }
        else
        {
            text.Hide();
            FirstPersonController.Instance.enabled = true;
            foreach (var o in dialogs)
            {
                // Each BubbleDialog object needs a NavFinding component for this call.
                o.GetComponent<NavFinding>().StartNav();
            }
        }
    }
}
