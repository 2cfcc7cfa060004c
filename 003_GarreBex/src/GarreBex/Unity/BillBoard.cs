/*
 * Turns this object each frame toward a target object, or straight away from it when opposite is
 * set, easing the turn and then forcing the yaw to zero. The static helpers attach the component
 * and hand it a target, or stop it either by clearing the target or by destroying the component at
 * once.
 */
using UnityEngine;
namespace GarreBex.Unity
{
    public sealed class BillBoard : MonoBehaviour
    {
        #region static
        /// <summary>
        /// 开始广告牌效果.
        /// </summary>
        public static void StartBillBoard(GameObject go, GameObject target)
        {
            go.GetOrAddComponent<BillBoard>(x =>
            {
                x.StartBillBoard(target);
            });
        }
        /// <summary>
        /// 停止广告牌效果
        /// </summary>
        public static void StopBillBoard(GameObject go, bool isDestoryScript = true)
        {
            var mono = Unity3DUtility.GetComponent<BillBoard>(go);
            if (mono != null)
            { mono.StopBillBoard(isDestoryScript); }

        }
        #endregion
        [SerializeField]
        private bool opposite = false;
        [SerializeField]
        private GameObject target = null;

        private void StartBillBoard(GameObject _target)
        {
            target = _target;
        }
        private void StopBillBoard(bool _isDestoryScript = true)
        {
            // Keeping the component but clearing target makes Update skip all work until a target
            // is set again.
            if (!_isDestoryScript)
            {
                target = null;
            }
            else
            {
                GameObject.DestroyImmediate(this);
            }
        }
        private void Update()
        {
            if (target)
            {
                // Looking along position minus target points the object away from the target; the
                // other order points it toward the target.
                Quaternion quaternion = opposite ? Quaternion.LookRotation(transform.position - target.transform.position)
                                                 : Quaternion.LookRotation(target.transform.position - transform.position);

                // Moves a share of the remaining angle each frame: at 60 fps, 10 × 0.0167 ≈ 0.17
                // of the gap.
                transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, 10f * Time.deltaTime);

                // The y angle is overwritten after the slerp, so only the pitch and roll of the
                // look rotation survive.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
            }
        }
    }
}
