/*
 * Animates one blend-shape weight with a coroutine. StartAnim first stops any run on this
 * component, so two runs never write the weight together.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 形变动画：StartAnim 把 SkinnedMeshRenderer 的一个 BlendShape 权重在 time 秒内从 from 变到 to
/// </summary>
[RequireComponent(typeof(SkinnedMeshRenderer))]
public class BlendShape : MonoBehaviour
{
    [SerializeField] private int index;
    [SerializeField] private float from = 0f;
    [SerializeField] private float to = 100f;
    [SerializeField] private float time = 1.5f;

    public void StartAnim()
    {
        StopAllCoroutines();
        StartCoroutine(Anim());
    }

    private IEnumerator Anim()
    {
        var skinned = GetComponent<SkinnedMeshRenderer>();
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            skinned.SetBlendShapeWeight(index, Mathf.Lerp(from, to, t / time));
            yield return null;
        }
        // The loop stops before t reaches time, so this line sets the exact end weight. With a
        // time of 0 or less it is the only write.
        skinned.SetBlendShapeWeight(index, to);
    }
}
