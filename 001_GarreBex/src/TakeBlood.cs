/*
 * Runs the blood-drawing step. TakeBlood_ moves the camera to the syringe, and a click plays the
 * figure's 1.5-second pose animation. The figure is then hidden and the first ObserveBlood found
 * in the scene starts its microscope step.
 */
using UnityEngine;

public class TakeBlood:MonoBehaviour
{
    [SerializeField,Header("抽取血液视角")]private Transform state_cam_takeBlood;
    [SerializeField,Header("注射器")]private GameObject go_syringe;
    [SerializeField,Header("抽血的伍连德")]private GameObject go_wuliande_shiti;
    [SerializeField]private Transform state_wuliande_shiti;

    private void Start()
    {
        DllWraper.TakePic();
    }

    public void TakeBlood_()
    {
        CameraLocalizer.MainCameraAnime(state_cam_takeBlood, ClickSyringe);
    }

    void ClickSyringe()
    {
        U3DToWebGL.WriteExpRecord("用注射器抽取女尸血液",true);
        DllWraper.AddListener(go_syringe, () =>
        {
            DllWraper.SyncStateAnimeWithChildren(go_wuliande_shiti,state_wuliande_shiti,1.5f,OnEnd);
        },EventTriggerFrequency.OnePoint);
    }

    void OnEnd()
    {
        go_wuliande_shiti.Hide();
        FindObjectOfType<ObserveBlood>().MicroObserve();
    }
}
