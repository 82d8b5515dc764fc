/*
 * Restricts ScrollRect dragging to a circle: each drag pulls the content offset back onto a radius
 * of half the content width, and ending a drag moves the control to local position (-1000, 1000,
 * 0).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollCircle : ScrollRect {
    const float Dis = 0.5f;
    private float m_radius = 100;
    Vector3 m_pos = Vector3.one;
    protected override void Start() {
        base.Start();
        // For example, a content 200 wide gives a radius of 100.
        m_radius = this.content.sizeDelta.x * Dis;
        resetPos(transform.position);
    }

    public void resetPos(Vector3 pos)
    {
        m_pos = pos;
        transform.position = pos;
    }

    public void resetLocalPos()
    {
        transform.localPosition = new Vector3(-1000, 1000, 0);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        resetLocalPos();
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        Vector2 pos = content.anchoredPosition;
        if (pos.magnitude> m_radius)
        {
            // Keeps the drag direction but caps the length at the radius.
            pos = pos.normalized * m_radius;
            SetContentAnchoredPosition(pos);
        }
    }
}
