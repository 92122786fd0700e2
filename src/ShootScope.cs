using UnityEngine;

/// <summary>
/// Where a shot may be taken, and how far a badly timed shot misses.
/// </summary>
public static class ShootScope
{
	// Inside this ground distance from the goal a basket scores 2 (BasketBall.Set_ShootPosInfo).
	public const float twoPointRange = 6.75f;

	// Miss length per unit of |1 - factor|; a factor of 0 lands 1.5 short, well off the ring.
	public const float missLength = 1.5f;

	/// <summary>
	/// True in front of the goal on the court side of it (between it and the centre line), within
	/// the two-point range.
	/// </summary>
	public static bool Get_EnableShootPos(Vector3 pos, Vector3 goal)
	{
		pos.y = 0f;
		goal.y = 0f;

		if(Vector3.Distance(pos, goal) > twoPointRange)
			return false;

		return Mathf.Abs(pos.z) < Mathf.Abs(goal.z);
	}

	/// <summary>
	/// The aim's offset along the shooter-goal line: zero at factor 1, short below it, long above it.
	/// </summary>
	public static Vector3 Get_ShootUncertaintyVector(float factor, PlayerInfo player)
	{
		Vector3 dir = player.team.enemyGoal.position - player.transform.position;
		dir.y = 0f;
		dir.Normalize();

		return dir * ((factor - 1f) * missLength);
	}
}
