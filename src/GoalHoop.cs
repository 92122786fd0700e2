using UnityEngine;
using System.Collections;

/// <summary>
/// One hoop. Its transform is the ring's centre. team is the team that defends it, and score counts
/// the points scored into it. Two BallChecker triggers, one above the ring and one below, see a
/// basket: the ball in the top one and then coming into the bottom one.
/// </summary>
public class GoalHoop : MonoBehaviour
{
	public InPlayManager inPlay;
	public BasketBall ball;
	public StateDictionary.TeamID team;
	public int score;
	public bool isPlayingStandAni;

	public BallChecker topChecker;
	public BallChecker bottomChecker;

	// The dunker's hang on the ring, in game seconds.
	public float standAniTime = 1.0f;

	bool ballFromTop;		// was in the top one and has not come into the bottom one yet
	bool ballFromBelow;		// came into the bottom one first, so it is going up through the ring
	bool prevBottom;

	void FixedUpdate()
	{
		if(topChecker == null || bottomChecker == null || ball == null)
			return;

		bool top = topChecker.isOn;
		bool bottom = bottomChecker.isOn;

		if(bottom && !prevBottom)
		{
			// A ball first seen in both at once counts when it is falling.
			if(ballFromTop || (top && !ballFromBelow && ball.rigidbody.velocity.y < 0f))
			{
				Goal();
			}
			else if(!ball.rigidbody.isKinematic)
			{
				// A held ball (a dunk's lift) is not going up through the ring.
				ballFromBelow = true;
			}
			ballFromTop = false;
		}
		else if(top && !bottom && !ballFromBelow)
		{
			ballFromTop = true;
		}

		// Out of both and lower than the ring: start over.
		if(!top && !bottom && ball.transform.position.y < bottomChecker.transform.position.y)
		{
			ballFromTop = false;
			ballFromBelow = false;
		}

		prevBottom = bottom;
	}

	void Goal()
	{
		if(inPlay.playState != StateDictionary.PlayState.PLAY)
			return;

		// Read before Proccess_ShootSuccess, which resets the shot's score.
		score += ball.Get_ShootScore();
		inPlay.Update_Score(team, score);
		ball.Proccess_ShootSuccess();

		// Dead until the throw-in places it: nobody chases, takes or catches it.
		ball.state = StateDictionary.BallState.NONE;

		// The team defending this hoop throws in.
		inPlay.gameRule.ThrowIn(team);
	}

	/// <summary>
	/// The dunker hangs on the ring while the stand animation plays, then lets go.
	/// </summary>
	public void Play_StandAni(PlayerInfo player)
	{
		StartCoroutine(Co_StandAni(player));
	}

	IEnumerator Co_StandAni(PlayerInfo player)
	{
		isPlayingStandAni = true;

		// Just under the ring on the side he came from, facing it.
		Vector3 ringGround = transform.position;
		ringGround.y = 0f;

		Vector3 dir = player.transform.position - ringGround;
		dir.y = 0f;
		if(dir.sqrMagnitude < 0.0001f)
		{
			dir = -player.transform.forward;
			dir.y = 0f;
		}
		dir.Normalize();

		Vector3 hangPos = ringGround + dir * 0.3f;

		player.movingControl.Stop();

		float time = 0f;
		// PlayerAnimationControl.Detach_Ring ends the hang early.
		while(time < standAniTime && isPlayingStandAni)
		{
			player.transform.position = hangPos;
			player.transform.forward = -dir;

			yield return null;
			time += Time.deltaTime;
		}

		player.animationControl.Detach_Ring();
	}
}
