/*
 * When this object's NavFinding raises onTarget, tweens its rotation over 0.2 seconds to match the
 * serialized state transform.
 */
using UnityEngine;
using GarreBex.Unity;

public class AssistantRotate : MonoBehaviour
{
    [SerializeField]
    private Transform state;
    private void Start()
    {
        GetComponent<NavFinding>().onTarget += StartAnim;
        Debuger.Log(name, "AssistantRotate");
    }

    private void StartAnim()
    {
        Debuger.Log(name, "StartAnim");
        UTween2.DoRotate(gameObject, state.rotation, 0.2f);
    }
}
