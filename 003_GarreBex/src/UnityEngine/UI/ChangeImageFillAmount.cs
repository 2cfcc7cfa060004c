/*
 * Each frame adds speed times the frame time to the Image's fillAmount and resets it to 0 once it
 * reaches 1, giving a repeating sweep.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// 改变 UI上 image 的 fill amount
    /// </summary>
    public class ChangeImageFillAmount : MonoBehaviour
    {
        [SerializeField]
        private float speed;

        private Image image;

        void Start()
        {
            image = GetComponent<Image>();
        }

        void Update()
        {
            image.fillAmount += Time.deltaTime * speed;
            if (image.fillAmount >= 1)  //重新开始扫
            {
                image.fillAmount = 0;
            }
        }
    }
}
