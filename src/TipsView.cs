/*
 * Tip popup: it scales to full size, waits about one second of scaled time, fades its image and
 * text over 0.3 s, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipsView : MonoBehaviour {
  private float m_DeltaTime;
  private bool m_isDestroy;

	void Start () {
    transform.DOScale(Vector3.one, 0.1f *Time.timeScale);
	}

	void Update () {
    m_DeltaTime += Time.deltaTime;
		// m_isDestroy makes sure the fade sequence starts only once.
		if (m_DeltaTime >= 1 && !m_isDestroy) {
      m_isDestroy = true;
      DOTween.Sequence()
        .AppendCallback(() => {
          GetComponent<Image>().DOFade(0, 0.3f * Time.timeScale);
          transform.Find("content").GetComponent<Text>().DOFade(0, 0.3f * Time.timeScale);
        })
        .AppendInterval(0.3f * Time.timeScale)
        .AppendCallback(() => {
        Destroy(gameObject);
      });
    }
	}
}
