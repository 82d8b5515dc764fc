/*
 * Holds only the content text of a reward dialog; it has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDialogView : ViewBase<RewardDialogView> {
    public Text m_Content;

    void Start () {}

    void Update () {}
}
