// Stand-in for the page-flip package's AutoFlip: a right page flip takes PageFlipTime seconds; the pages turned are counted.
using System.Collections;
using UnityEngine;

public class AutoFlip : MonoBehaviour
{
    public float PageFlipTime = 1f;

    /// <summary>False while a page is turning.</summary>
    public bool IsPageFlipped { get; private set; } = true;

    public int FlippedPages { get; private set; }

    public void FlipRightPage()
    {
        if (!IsPageFlipped) return;
        IsPageFlipped = false;
        StartCoroutine(Flip());
    }

    private IEnumerator Flip()
    {
        yield return new WaitForSeconds(PageFlipTime);
        FlippedPages++;
        IsPageFlipped = true;
    }
}
