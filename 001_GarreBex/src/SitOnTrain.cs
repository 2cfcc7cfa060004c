/*
 * Fires the Animator trigger named after the selected SitType at Start, so enum names must match
 * the controller's trigger parameters.
 */
using UnityEngine;

public class SitOnTrain:MonoBehaviour
{
    public enum SitType
    {
        FemaleSittingPose,
        MaleSittingPose,
        MaleSittingPose2,
        Sitting,
        Sitting2,
        SittingIdle,
        SittingRubbingArm
    }
    [SerializeField]private SitType type;
    private void Start()
    {
        GetComponent<Animator>().SetTrigger(type.ToString());
    }
}
