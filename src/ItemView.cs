/*
 * A pickup that spins 180 degrees every 2 seconds without end and reacts to colliders tagged
 * "Player" while the game view is running. Player index 0 removes the item, opens a use-item
 * dialog for its id and pauses the game. Any other player applies its effect through MainGame and
 * leaves the item in place.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ItemView : MonoBehaviour {
    public int m_ItemId;
	float deltaTime = 0.0F;
    //起始化
    void Start(){
        // Incremental loops add each turn to the last, so the item keeps spinning in one direction
        // instead of resetting.
        transform.DOBlendableRotateBy(new Vector3(0, 180, 0), 2f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Incremental);
    }

    void Update(){
	}

	private void OnTriggerEnter(Collider collider)
	{
		if(MainMenu.m_MainMenu.m_gameView.m_isRun)
		{
			if(collider.transform.tag.Equals("Player"))
			{
                if(collider.transform.GetComponent<PlayerView>().m_playerInd == 0)
                {
                    Destroy(gameObject);
                    var dialog = ControlsBase<PopDialogControl>.Instance.popSecPageDialog("Prefab/UseItemView");
                    dialog.GetComponent<UseItemView>().m_ItemId = m_ItemId;
                    dialog.GetComponent<UseItemView>().InitView();

                    // The pause comes 0.27 seconds after the dialog opens; with timeScale at 0,
                    // scaled-time tweens such as the spin stop updating.
                    DOTween.Sequence().AppendInterval(0.27F).AppendCallback(delegate()
                    {
                        Time.timeScale = 0f;
                    });
                }else
                {
                    // Item id 0 triggers the chaotic effect; any other id triggers speed-up.
                    if(m_ItemId == 0)
                    {
                        MainGame.m_MainGame.ChaoticItem(collider.transform.GetComponent<PlayerView>().m_playerInd);
                    }else
                    {
                        MainGame.m_MainGame.SpeedUpItem(collider.transform.GetComponent<PlayerView>().m_playerInd);
                    }
                }		
			}
		}
	}
}
