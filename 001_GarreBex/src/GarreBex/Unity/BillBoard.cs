namespace GarreBex.Unity
{
    using UnityEngine;

    /// <summary>
    /// Main purpose of this component is mimic the UI text rotation.
    /// </summary>
    public sealed class BillBoard : MonoBehaviour
    {
        [SerializeField]
        private bool opposite = false;

        [SerializeField]
        private GameObject target;

        public static void StartBillBoard(GameObject go, GameObject target)
        {
            go.GetOrAddComponent<BillBoard>(x => x.StartBillBoard(target));
        }

        public static void StopBillBoard(GameObject go, bool isDestoryScript = true)
        {
            var component = Unity3DUtility.GetComponent<BillBoard>(null);

            if (component != null)
            {
                component.StopBillBoard(isDestoryScript);
            }
        }

        private void StartBillBoard(GameObject _target)
        {
            this.target = _target;
        }

        private void StopBillBoard(bool _isDestoryScript = true)
        {
            if (_isDestoryScript == false)
            {
                this.target = null;
            }
            else
            {
                DestroyImmediate(this);
            }
        }

        private void Update()
        {
            if (target)
            {
                Quaternion targetRotation = this.opposite
                    ? Quaternion.LookRotation(transform.position - target.transform.position)
                    : Quaternion.LookRotation(target.transform.position - transform.position);

                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 10.0f * Time.deltaTime);

                transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
            }
        }
    }
}
