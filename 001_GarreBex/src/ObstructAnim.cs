/*
 * Fires one Animator trigger at Start, named after the chosen AnimType value.
 */
using UnityEngine;

/// <summary>
/// 按了恶化按钮遮挡视角的防疫人员动画。
/// </summary>
public class ObstructAnim : MonoBehaviour
{
    public enum AnimType
    {
        Disarmed,
        HelpingOut,
        MagicHeal,
        PlayingTheViolin,
        PushStart,
        Restrain,
        Running,
        ShakeFist,
        TwoHandSpellCasting,
        ReachingOut,
        Push,
        EnteringCode,
    }

    [SerializeField] private AnimType type;

    private void Start()
    {
        // The trigger name comes from the enum value's ToString, so each member name must match an
        // Animator trigger exactly; renaming a member breaks its animation.
        GetComponent<Animator>().SetTrigger(type.ToString());
    }
}
