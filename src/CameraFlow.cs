/*
 * Keeps the camera a fixed distance from a followed transform, captured when following starts, and
 * can pull it back along local z up to moveOffsetMax while stretching the child "Cube" collider.
 * Both steps pause while the main menu's shop is shown.
 */
using UnityEngine;

public class CameraFlow : MonoBehaviour
{
	Transform target;
	Vector3 offset;
	Vector3 localoffset;
	Vector3 m_initPos;
	Vector3 m_PlayerPos;
    float moveOffset = 0;
    public float moveOffsetMax = 0;

    public bool m_isRun = true;

	void Start ()
	{

    }

	public void InitFlowObj (Transform obj)
	{
        if (!MainMenu.m_MainMenu.m_IsShowShop)
        {
            // The camera is reset to local (0,0,-2) first, so the captured offset is measured from
            // that spot.
            transform.localPosition = new Vector3(0, 0, -2);
            target = obj;

            setOffset();
        }
    }

    void setOffset()
    {
        offset = target.position - transform.position;
        // Zeroing the limit stops any pullback.
        moveOffsetMax = 0;
    }

	public void ClearFlowObj ()
	{
        target = null;
	}

// Update is called once per frame
	void Update ()
    {
        if (!MainMenu.m_MainMenu.m_IsShowShop)
        {
            if (target != null)
            {
                transform.position = target.position - offset;
            }

            if (moveOffsetMax > 0)
            {
                if (moveOffset < moveOffsetMax)
                {
                    // moveOffset grows by 0.01 per frame and its whole value is taken off z each
                    // frame, after the follow step sets position.
                    float delta = 0.01f;
                    moveOffset += delta;
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - moveOffset);
                    // Center moves by delta while size grows by twice delta, so the collider's
                    // near face stays put and its far face advances.
                    transform.Find("Cube").GetComponent<BoxCollider>().center = new Vector3(0f, 1.0f, transform.Find("Cube").GetComponent<BoxCollider>().center.z + delta);
                    transform.Find("Cube").GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, transform.Find("Cube").GetComponent<BoxCollider>().size.z + delta * 2);
                }
                else
                {
                    moveOffset = moveOffsetMax;
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - moveOffset);

                }
            }
        }
    }
}
