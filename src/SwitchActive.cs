/*
 * Every frame, disables the cloth while the ball's special-shoot flag is set, and re-enables it
 * afterwards unless the hoop's stand-animation flag is set.
 */
using UnityEngine;
using System.Collections;

public class SwitchActive : MonoBehaviour {
	public BasketBall ball;
	public InteractiveCloth inter;
	public GoalHoop goal;

	// Use this for initialization
	void Start () {
		StartCoroutine(Co_SwitchActive());
	}

	IEnumerator Co_SwitchActive()
	{
		while(true)
		{
			if(ball.isSpecialShoot)
			{
				inter.enabled = false;
			}
			else if(!goal.isPlayingStandAni)
			{
				inter.enabled = true;
			}
			yield return null;
		}
	}
}
