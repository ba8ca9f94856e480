using UnityEngine;

/// <summary>
/// Page scroller: content's children are pages of pageWidth side by side. After each move it
/// reports the position (page-1)/(pages-1), 0 for the first page and 1 for the last.
/// </summary>
public class ScrollControl : MonoBehaviour
{
    public delegate void EventDispatch(float num);
    public EventDispatch EventDispatchs;
    public RectTransform content;
    public float pageWidth = 720;

    int page = 1;
    float from;
    //动画进度 0..1, 1 = 到达
    float t = 1;

    /// <summary>
    /// index is 1-based and clamped to the page count; immediately skips the 0.3 s slide.
    /// </summary>
    public void SetNextIndex(int index, bool immediately)
    {
        page = System.Math.Max(1, System.Math.Min(index, content.childCount));
        from = content.anchoredPosition.x;
        t = immediately ? 1 : 0;
        if (immediately)
        {
            Step();
        }
    }

    void Update()
    {
        if (t < 1)
        {
            t += Time.deltaTime / 0.3f;
            Step();
        }
    }

    void Step()
    {
        float to = -(page - 1) * pageWidth;
        content.anchoredPosition = new Vector2(t >= 1 ? to : from + (to - from) * t, content.anchoredPosition.y);
        if (t >= 1 && EventDispatchs != null)
        {
            EventDispatchs((page - 1) / (float)System.Math.Max(content.childCount - 1, 1));
        }
    }
}
