/*
 * Lets the player pick a dissection tool: each tool gets a click listener and the camera moves to
 * the tool view. A wrong pick opens a modal that names the tool. The tool whose GameObject name
 * equals rightTool hides go_wuliande after half a second and starts TakeoutRibs.
 */
using UnityEngine;

public class SelectAnatomicalTools : MonoBehaviour
{
    [SerializeField] private GameObject[] tools;
    [SerializeField] private string rightTool;
    [SerializeField,Header("选工具的伍连德")]private GameObject go_wuliande;
    [SerializeField,Header("选工具视角")]private Transform state_takeToolView;
    [SerializeField, Space] private TakeoutRibs takeoutRibs;

    public void StartSelectTool()
    {
        foreach (var tool in tools)
        {
            DllWraper.AddListener(tool, () => OnClick(tool), EventTriggerFrequency.OnePoint);
        }
        CameraLocalizer.MainCameraAnime(state_takeToolView);
    }

    void OnClick(GameObject go)
    {
        if (go.name != rightTool)
        {
            ModalWindow.Ok($"这是{go.name}，我们需要使用其他道具进行解剖");
        }
        else
        {
            go_wuliande.HideDelay(0.5f);
            takeoutRibs.Takeout();
        }
        
    }
}
