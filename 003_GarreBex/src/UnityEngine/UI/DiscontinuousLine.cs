using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// 非连续线 图片
    /// 需求:  挂在在Image组建上
    /// </summary>
    public class DiscontinuousLine : MonoBehaviour
    {
        [SerializeField]
        private Color color = Color.white; //区间颜色
        [SerializeField]
        private int segmentLength = 100;  // segmentLength = 每段的长度
        [SerializeField]
        private int space = 5;            // space = 用来将线划分成段直接的间隔
        void Start()
        {
            Rect rect = this.GetRectTransform().rect;
            int width = (int)rect.width;
            int height = (int)rect.height;

            // Width and height are truncated from the rect at Start, so later resizing is not
            // followed.
            Texture2D texture = new Texture2D(width, height);   // 将图片理解成一个方形
            for (int i = 0; i < width; i++)  //对每一列像素设置颜色 (从左侧开始逐列扫描)
            {
                int segmentCnt = i / (segmentLength + space); //当前所在段的序号
                int index = i;                      //i的位置

                // The position inside the current period of a segment and its space.
                if (segmentCnt > 0)                //扣除前面段的长度
                {
                    index -= segmentCnt * (segmentLength + space);
                }

                bool isTransparent = false;         //是否处于段间隔

                // Pixels with index in [segmentLength, segmentLength + space) are transparent;
                // with 100 and 5 that is columns 100 to 104 of each period.
                if (index >= segmentLength)  //处于段间隔的位置
                {
                    isTransparent = true;
                }
                for (int j = 0; j < height; j++)  //对于每一列都设置颜色
                {
                    texture.SetPixel(i, j, isTransparent ? new Color(0, 0, 0, 0) : color);  //设置区间颜色
                }
            }
            texture.Apply();

            // The pivot is the bottom-left corner.
            GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, width, height), Vector2.zero);
        }
    }
}
