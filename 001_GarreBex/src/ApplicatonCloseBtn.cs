/*
 * On click, hands a close prompt with yes/no labels and Application.Quit to ModalWindow.YN.
 */
using UnityEngine;

public class ApplicatonCloseBtn : BaseBtn
{
    protected override void OnAwake()
    {
        
    }

    protected override void OnBtnClick()
    {
        ModalWindow.YN("是否关闭软件？", true, "是", "否", Application.Quit);
    }
}
