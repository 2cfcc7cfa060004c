/*
 * Handles the slide steps. StartCover shows the cover glass, and a click moves it through two
 * poses while the blood dot shrinks and the smear grows. The second pose then arms a click on the
 * slide that moves it onto the microscope, and OnEnd fires the caller's onComplete.
 */
using System;
using GarreBex.Unity;
using UnityEngine;

public class Slide : MonoBehaviour
{
    [SerializeField,Header("盖玻片")]private GameObject go_cover;
    [SerializeField]private Transform state_cover_0;
    [SerializeField]private float time_cover_0=0.5f;
    [SerializeField]private Transform state_cover_1;
    [SerializeField]private float time_cover_1=0.5f;
    [SerializeField] private GameObject go_blood_point;
    [SerializeField] private GameObject go_blood_piece;
    [SerializeField, Space] private Transform[] states_putonMicroscope;
    [SerializeField] private float time_puton;
    public Action onComplete;
    public Slide StartCover()
    {
        U3DToWebGL.WriteExpRecord("使用盖玻片盖好载玻片",true);
        go_cover.Show();
        DllWraper.AddListener(go_cover, () =>
        {
            DllWraper.SyncStateAnime(go_cover, state_cover_0, time_cover_0,
                () => DllWraper.SyncStateAnime(go_cover, state_cover_1, time_cover_1,ClickPutOnMicroscope));
            go_blood_point.DoScale(Vector3Int.zero, time_cover_0);
            go_blood_piece.DoScale(Vector3Int.one, time_cover_0);
            // Removing the collider after the first click keeps the cover glass from taking
            // another click.
            Destroy(go_cover.GetComponent<Collider>());
        },EventTriggerFrequency.OnePoint);
        return this;
    }

    void ClickPutOnMicroscope()
    {
        U3DToWebGL.WriteExpRecord("将载玻片放在显微镜下",true);
       DllWraper.AddListener( GetComponentInChildren<BoxCollider>().gameObject, () =>
        {
            DllWraper.SyncStatesAnime(gameObject, states_putonMicroscope, time_puton);
            // OnEnd runs right away, not when the move onto the microscope finishes.
            OnEnd();
        },EventTriggerFrequency.OnePoint);
    }

    void OnEnd()
    {
        // onComplete is cleared before it is invoked, so it runs once per assignment and the
        // callback may set a new one.
        var _oncomplete = onComplete;
        onComplete = null;
        _oncomplete.InvokeGracefully();
    }
}
