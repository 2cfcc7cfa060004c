/*
 * Fires one Animator trigger at Start, named exactly as the selected AnimType member. Each enum
 * name must therefore match a trigger parameter in the controller, and renaming a member breaks
 * that link.
 */
using UnityEngine;

public class GetonTrainAnim:MonoBehaviour
{
   public enum AnimType
   {
       ThoughtfulHeadShake,
       ThoughtfulHeadNod,
       TellingASecret,
       Talking,
       Talking1,
       StandingW_BriefcaseIdle,
       StandingArguing,
       RelievedSigh,
       LengthyHeadNod,
       Idle1,
       HeadGesture,
       DwarfIdle,
       Acknowledging
       
   }
   [SerializeField]private AnimType type;
   private void Start()
   {
      GetComponent<Animator>().SetTrigger(type.ToString());
   }
}
