/*
 * Button base that, one frame after start, records its world position, wires its click to the
 * OnBtnClick hook and hides itself when defaultShow is off, then runs OnStart. Hovering shows or
 * hides the scene's BtnTip unless showBtnTip is off. BasePanel's FromBtn mode reads Pos as the
 * point a panel grows from and shrinks back to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Vector3 Pos { get; private set; }
    [SerializeField] protected bool defaultShow = true;
    protected bool showBtnTip = true;

    private void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    private IEnumerator Start()
    {
        // Until this frame passes, Pos is the zero vector and no click listener is attached.
        yield return null; // 延迟一帧
        // 记录自身的初始位置
        Pos = transform.position;
        GetComponent<Button>().AddListener(OnBtnClick);

        if (!defaultShow)
        {
            HideBtn();
        }

        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnBtnClick()
    {
    }

    public void HideBtn()
    {
        this.Hide();
    }

    public void ShowBtn()
    {
        this.Show();
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        if (!showBtnTip)
        {
            return;
        }

        FindObjectOfType<BtnTip>().ShowTip(this.GetRectTransform());
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (!showBtnTip)
        {
            return;
        }

        FindObjectOfType<BtnTip>().HideTip();
    }
}
