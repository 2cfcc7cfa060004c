/*
 * Scrolls a RawImage's texture by moving its uvRect offset by speed units per second, keeping the
 * rect's width and height; the RawImage is fetched once in Start.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// 流动底图
    /// 需求挂载到RawImage组建
    /// </summary>
    public class FlowRawImage : MonoBehaviour
    {
        [SerializeField]
        private Vector2 speed;

        private RawImage image;

        void Start()
        {
            image = GetComponent<RawImage>();
        }
        void Update()
        {
            Rect uvRect = image.uvRect;
            uvRect = new Rect(uvRect.x + speed.x * Time.deltaTime, uvRect.y + speed.y * Time.deltaTime, uvRect.width, uvRect.height);
            image.uvRect = uvRect;
        }
    }
}
