/*
 * Post-process effect for a camera. Each frame it pushes snow colour, threshold, scale, textures
 * and the camera-to-world matrix into a material built from shader and blits the image through it.
 * When no material is available, it copies the image unchanged.
 */
using UnityEngine;

/// <summary>
/// 摄像机获取Depth + Normal
/// 
/// 使用顶点的法线【Normal】和深度【Depth】与水平方向的差值来覆盖遮罩，实现雪覆盖的表现。
/// 得到Tangent-View Direction ，即切线空间下的视线方向（Tangent-View Direction）
/// 通过天空盒获取Reflect的颜色，得到Reflect Dir
/// </summary>
[ExecuteInEditMode]// 无需运行程序就能显示画面
public class SnowImageEffectScript_Simple : PostEffectsBase
{
    public Shader shader;
    private Material _material;

    public Color snowColor = Color.white;
    public Texture2D snowTex;
    public Texture2D bumpTex;

    [Range(0f, 1f)]
    public float snowButtom;
    [Range(0f, 10f)]
    public float snowScale = 1f;

    Camera cam;

    public Material material
    {
        get
        {
            _material = CheckShaderAndCreateMaterial(shader, _material);
            return _material;
        }
    }

    private void OnEnable()
    {
        cam = GetComponent<Camera>();
        // Turns on the camera's depth-normals texture, which gives the effect its depth and
        // normals; this needs a Camera on this GameObject.
        cam.depthTextureMode |= DepthTextureMode.DepthNormals;
    }

    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (material != null)
        {
            // The matrix lets the shader bring camera-space data into world space.
            _material.SetMatrix("_CamToWorld", cam.cameraToWorldMatrix);
            _material.SetColor("_SnowColor", snowColor);
            _material.SetFloat("_SnowButtom", snowButtom);
            _material.SetFloat("_SnowScale", snowScale);
            _material.SetTexture("_SnowTex", snowTex);
            _material.SetTexture("_BumpTex", bumpTex);

            Graphics.Blit(src, dest, material);
        }
        else
        {
            Graphics.Blit(src, dest);
        }
    }

}
