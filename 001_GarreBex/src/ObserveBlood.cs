/*
 * Runs the microscope step as a chain of callbacks. MicroObserve moves the camera to the slide,
 * and a syringe click grows the blood drop while the figure animates. Slide then handles the cover
 * glass, and its onComplete turns the camera to the microscope and, half a second later, to the
 * observing figure. When the UI tween under rectTrans_ui ends, control passes to the
 * DialogAfterObserve under the same parent.
 */
using GarreBex.Unity;
using UnityEngine;

public class ObserveBlood : MonoBehaviour
{
    [SerializeField]private Transform state_cam_glass;
    [SerializeField]private GameObject go_syringe_glass;
    [SerializeField,Header("在载玻片上滴血的伍连德")]private GameObject go_wuliande_glass;
    [SerializeField]private Transform state_wuliande_glass;
    [SerializeField, Space] private Slide slide;
    [SerializeField]private GameObject go_blood;
    private Vector3 scale_blood_show;
    [SerializeField,Header("看显微镜下物镜的视角")]private Transform state_cam_microscope;
    [SerializeField]private GameObject go_wuliande_microscope;
    [SerializeField,Header("看伍连德观察显微镜视角"), Space]private Transform state_cam_wuliande_micorscope;
    [SerializeField]private RectTransform rectTrans_ui;
    private void Awake()
    {
        // The authored scale is stored and the drop is hidden at zero scale, so the click can grow
        // it back to its real size over 1.5 seconds.
        scale_blood_show = go_blood.transform.localScale;
        go_blood.transform.localScale = Vector3.zero;
    }

    public void MicroObserve()
    {
        CameraLocalizer.MainCameraAnime(state_cam_glass, ClickSyringe1);
    }

    void ClickSyringe1()
    {
        U3DToWebGL.WriteExpRecord("将注射器中的血液滴在载玻片上",true);
        go_wuliande_glass.Show();
        DllWraper.AddListener(go_syringe_glass, () =>
        {
            go_blood.transform.DoScale(scale_blood_show, 1.5f);
            DllWraper.SyncStateAnimeWithChildren(go_wuliande_glass,state_wuliande_glass,1.5f,CoverGlass);
        },EventTriggerFrequency.OnePoint);
    }

    void CoverGlass()
    {
        go_wuliande_glass.Hide();
        // StartCover returns the slide, so onComplete is assigned right after the cover listener
        // is registered, before the cover can be clicked.
        slide.StartCover().onComplete=TurntoMicroscope;
    }

    void TurntoMicroscope()
    {
        CameraLocalizer.MainCameraAnime(state_cam_microscope);
        go_wuliande_microscope.Show();
        DllWraper.Timer(0.5f, LookWuliande);
    }

    void LookWuliande()
    {
        U3DToWebGL.WriteExpRecord("伍连德通过显微镜观察血液",true);
        CameraLocalizer.MainCameraAnime(state_cam_wuliande_micorscope,()=>rectTrans_ui.GetComponentInChildren<TweenBase>().StartTween(OnEnd));
    }

    void OnEnd()
    {
        transform.parent.GetComponentInChildren<DialogAfterObserve>().DialogWithAssistant(); 
    }
}
