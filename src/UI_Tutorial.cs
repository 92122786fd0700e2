/*
 * Tutorial screen shown from the lobby. Enabling it puts the ball in the guard's hand bone, plays
 * dribble idle and opens on the offense page. Change flips between the offense and defense pages.
 * Quit undoes the setup: it restores player positions and the lobby camera, takes the ball back
 * and returns to the lobby.
 */
using UnityEngine;

public class UI_Tutorial : MonoBehaviour
{
	public GameObject root_Lobby;

	public PlayerInfo guard;
	public GameObject ball;

	public UILabel label;
	public UISprite sprite_A;
	public UISprite sprite_B;
	public UISprite sprite_C;

	public GameObject root_Offense;
	public GameObject root_Deffense;

	private bool isOffense = true;

	private void OnEnable()
	{
		guard.inputController.Show_SelectedSprite();

		// Parenting to the ball bone at zero local position makes the ball follow the dribble
		// animation.
		ball.transform.parent = guard.animationControl.ballAnimationBone;
		ball.transform.localPosition = Vector3.zero;

		guard.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Dribble_Idle, false);

		isOffense = true;
		ChangeSprite_Offense();
	}

	public void ButtonDelegate_Quit()
	{
		this.gameObject.SetActive(false);
		InPlayManager.Instnace.GameStart_SetPlayerPosition();
		InPlayManager.Instnace.gameViewCamera.Set_LobbyCam();
		guard.inputController.DontShow_SelectedSprite();

		// Takes the ball back under this object so it no longer follows the guard.
		ball.transform.parent = this.transform;
		ball.transform.localPosition = Vector3.zero;

		guard.animationControl.Play_StateName(StateDictionary.PlayerAnimationState.Idle, false);

		root_Lobby.SetActive(true);
	}

	public void ButtonDelegate_Change()
	{
		if(isOffense)
		{
			ChangeSprite_Deffense();
			isOffense = false;
		}
		else
		{
			ChangeSprite_Offense();
			isOffense = true;
		}
	}

	private void ChangeSprite_Offense()
	{
		// Uses the same localized sprite keys as the in-game virtual pad.
		sprite_A.spriteName = Localization.Get("btn_pass_a");
		sprite_B.spriteName = Localization.Get("btn_pass_b");
		sprite_C.spriteName = Localization.Get("btn_shoot");
		label.text = Localization.Get("OFFENSE");
		root_Offense.SetActive(true);
		root_Deffense.SetActive(false);
	}

	private void ChangeSprite_Deffense()
	{
		sprite_A.spriteName = Localization.Get("btn_switch");
		sprite_B.spriteName = Localization.Get("btn_steal");
		sprite_C.spriteName = Localization.Get("btn_jump");
		label.text = Localization.Get("DEFENSE");
		root_Deffense.SetActive(true);
		root_Offense.SetActive(false);
	}
}
