/*
 * Floating score label: after 0.2 s it rises 50 units and fades out over one second, then detaches
 * and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreShowView : MonoBehaviour {
    public Text m_Txt;

    void Start () {
      Sequence showSeq = DOTween.Sequence();
      showSeq.Insert(0.2f, transform.DOLocalMoveY(transform.localPosition.y + 50, 1));
      showSeq.Insert(0.2f, m_Txt.DOFade(0, 1));
      showSeq.AppendCallback(showEnd);
    }

    void Update () {}

    void showEnd () {
      transform.SetParent(null);
      Destroy(gameObject);
    }
}
