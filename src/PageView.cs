using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Pages through the children of the content, the first child of this GameObject. Page i shows
/// when the content sits at x = -i * page width.
/// </summary>
public class PageView : MonoBehaviour
{
    public event Action<int> OnPageChanged;
    public int currentPageIndex;

    Transform content
    {
        get { return transform.GetChild(0); }
    }

    public void pageTo(int index)
    {
        StopAllCoroutines();
        Vector3 pos = content.localPosition;
        pos.x = targetX(index);
        content.localPosition = pos;
    }

    public void smoothPageTo(int index)
    {
        StopAllCoroutines();
        StartCoroutine(move(targetX(index)));
    }

    /// <summary>
    /// Clamps index to the pages that exist, makes it current and returns its content x.
    /// </summary>
    float targetX(int index)
    {
        currentPageIndex = Mathf.Clamp(index, 0, content.childCount - 1);
        if (OnPageChanged != null)
        {
            OnPageChanged(currentPageIndex);
        }
        return -currentPageIndex * (content.GetChild(0) as RectTransform).sizeDelta.x;
    }

    /// <summary>
    /// Slides the content at four page widths a second, e.g. a quarter second for one page.
    /// </summary>
    IEnumerator move(float x)
    {
        float speed = 4 * (content.GetChild(0) as RectTransform).sizeDelta.x;
        Vector3 pos = content.localPosition;
        while (pos.x != x)
        {
            pos.x = Mathf.MoveTowards(pos.x, x, speed * Time.unscaledDeltaTime);
            content.localPosition = pos;
            yield return null;
        }
    }
}
