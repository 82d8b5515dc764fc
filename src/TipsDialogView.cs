/*
 * Holds references to a tips dialog's text and confirm image; it has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsDialogView : MonoBehaviour {
    public Text m_Content;
    public Image m_SureImg;

    void Start () {}

    void Update () {}
}
