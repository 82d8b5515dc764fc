/*
 * Handles a runner's detection trigger, but only while the game view reports it is running.
 * Touching a neutral "Computer" recruits it to m_player. Touching another player's "Role" follower
 * steals it when canCatch allows. Touching a "Player" kills that player when canKill allows. Each
 * recruit's own detection trigger is rewired to the same player, tag and layer, so captures chain
 * through followers. Catch counts are updated through addCatch.
 */
using UnityEngine;

public class PlayerViewJiance : MonoBehaviour
{
	public Transform m_mainObj;
	public PlayerView m_player;

	void Start()
	{

	}

	void Update()
	{
	
	}

	void OnTriggerEnter(Collider collider){
		if(MainMenu.m_MainMenu.m_gameView.m_isRun)
		{
			if(collider.transform.tag.Equals("Computer"))
			{
				ComputerView com = collider.transform.GetComponent<ComputerView>();
				// The follower now chases this player's main object and is switched to the
				// follower tag and layer 11.
				com.m_flowObj = m_mainObj;
				com.transform.tag = "Role";
				com.changeColor(m_player.m_playerColorInd);
				com.doRun();
				com.gameObject.layer = 11;
				com.showEffect();
				// The copied tag and layer come from this trigger, so the recruit's radar reports
				// for the same player.
				com.m_jiance.GetComponent<PlayerViewJiance>().m_player = m_player;
				com.m_jiance.GetComponent<PlayerViewJiance>().m_mainObj = m_mainObj;
				com.m_jiance.tag = transform.tag;
				com.m_jiance.gameObject.layer = transform.gameObject.layer;

				MainGame.m_MainGame.addCatch(m_player.m_playerInd, 1);
			}
			else if(collider.transform.tag.Equals("Role"))
			{
				ComputerView com = collider.transform.GetComponent<ComputerView>();
				int playerOwn = m_player.m_playerInd;
				// The previous owner is read before m_flowObj is overwritten below, because that
				// index is needed for the -1 catch adjustment.
				int playerFlow = com.m_flowObj.GetComponent<PlayerView>().m_playerInd;
				if(MainMenu.m_MainMenu.m_gameView.canCatch(playerOwn,playerFlow))
				{
					com.m_flowObj = m_mainObj;
					com.transform.tag = "Role";
					com.changeColor(m_player.m_playerColorInd);
					com.doRun();
					com.gameObject.layer = 11;

					com.m_jiance.GetComponent<PlayerViewJiance>().m_player = m_player;
					com.m_jiance.GetComponent<PlayerViewJiance>().m_mainObj = m_mainObj;
					com.m_jiance.tag = transform.tag;
					com.m_jiance.gameObject.layer = transform.gameObject.layer;

					MainGame.m_MainGame.addCatch(m_player.m_playerInd, 1);
					MainGame.m_MainGame.addCatch(playerFlow, -1);
				}
			}
			else if(collider.transform.tag.Equals("Player"))
			{
				PlayerView other = collider.transform.GetComponent<PlayerView>();
				int playerOwn = m_player.m_playerInd;
				int playerKill = other.m_playerInd;
				
				if(MainGame.m_MainGame.canKill(playerKill))
				{
					if(playerOwn == 0)
					{
						MainGame.m_MainGame.killComp(playerKill, other.m_playerColorInd);
						// Player 0 killing another player triggers the kill handler and a 100
						// shake.
						ControlsBase<AndroidControl>.Instance.PlayShock(100);
					}
					if(playerKill == 0)
					{
						MainGame.m_MainGame.killByComp(playerOwn, m_player.m_playerColorInd);
					}
					other.doKill();
				}
			}
			// The crown is refreshed after any trigger contact while running, even for unmatched
			// tags. It is shown only when this player is first in m_playersort.
			if(MainMenu.m_MainMenu.m_gameView.m_playersort[0] == m_player.m_playerInd)
				m_player.m_Crown.SetActive(true);
			else
				m_player.m_Crown.SetActive(false);
		}
	}
}
