/*
 * Builds a weight field over the court from player positions, their facing and the two goals, and
 * can display it as a grid of floating markers. GetZoneWeight and GetOpenZoneWeight return wall
 * values outside the court or under a goal. Elsewhere they sum a Gaussian falloff from
 * CalculateWeight for each playing player, plus a goal term. ShowWeight creates the markers once,
 * each with a PotentialFloator that reads these functions every frame, while Update resets the
 * extremes and, with autoTrace, picks the debug player.
 */
using UnityEngine;

public class ZoneSystem : MonoBehaviour {

	public const float constantFactor = 2;
	public const float wallWeight = 100f;
	/// <summary>
	/// Only its square matters in CalculateWeight, so -2 acts like 2 and the falloff scales with
	/// 1.5 times the distance.
	/// </summary>
	public float distancePower = -2f;

	public const float enemyWeightFactor = 1.5f;
	public const float neighborTeamMateFactor = 2;
	public const float tendencyToTheGoal = 5;
	public InPlayManager inPlay;
	public Team north, south;
	public Transform ball, southGoal, northGoal;
	public Transform leftTop, rightBottom;
	public GameObject[] weightGrid;
	public int gridWidth = 20, gridHeight = 20;
	public StateDictionary.TeamID playerTeam;
	public PlayerInfo debugPlayer;
	public float highestValue, lowestValue;
	public bool autoTrace = true;
	public bool showWeight;
	public GameObject lowestPoint;

	public Material markerMaterial;

	void Start () 
	{
		highestValue = 0;
		lowestValue = 0;
		
		if (showWeight)
		{
			ShowWeight();
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (showWeight)
		{
			if (weightGrid == null || weightGrid.Length == 0)
				ShowWeight();
		}
		
		// Reset before the markers' LateUpdate refills them; since both start at 0, highestValue
		// only records positive weights and lowestValue only negative ones.
		highestValue = 0;
		lowestValue = 0;
		
		if (showWeight && autoTrace)
		{
			// Priority is north pass receiver, south pass receiver, north ball owner, south ball
			// owner; if none exists, the previous selection stays.
			if (north.passReceiver != null)
			{
				playerTeam = StateDictionary.TeamID.NORTH_TEAM;
				debugPlayer = north.passReceiver;
			}else if (south.passReceiver != null)
			{
				playerTeam = StateDictionary.TeamID.SOUTH_TEAM;
				debugPlayer = south.passReceiver;
			}else if (north.ballOwner != null)
			{
				playerTeam = StateDictionary.TeamID.NORTH_TEAM;
				debugPlayer = north.ballOwner;
			}else if (south.ballOwner != null)
			{
				playerTeam = StateDictionary.TeamID.SOUTH_TEAM;
				debugPlayer = south.ballOwner;
			}
		}
	}
	
	public void ShowWeight()
	{
		int index = 0;
		
		if (weightGrid == null || weightGrid.Length == 0)
		{
			weightGrid = new GameObject[gridWidth * gridHeight];
			// Centres the grid on the origin at 1-unit spacing: with the default 20×20, x and z
			// run from -10 to 9.
			float x = -(gridWidth / 2f);
			float z = -(gridHeight / 2f);
			index = 0;
			for (int row = 0; row < gridHeight; row++)
			{
				for (int col = 0; col < gridWidth; col++)
				{
					weightGrid[index] = GameObject.CreatePrimitive(PrimitiveType.Cube);
					if (markerMaterial != null)
					{
						weightGrid[index].renderer.material = markerMaterial;
					}//if has material
					weightGrid[index].transform.localScale = new Vector3(0.3f, .3f, .3f);
					weightGrid[index].transform.position = new Vector3(x + col, 0, z + row);
					weightGrid[index].transform.rotation = Quaternion.Euler(90, 0, 0);
					weightGrid[index].name = "[" + col + ", " + row + "]";
					weightGrid[index].transform.parent = transform;

					PotentialFloator pf = weightGrid[index].AddComponent<PotentialFloator>();
					pf.zoneSystem = this;
					
					// The primitive's collider is removed so markers take no part in physics.
					Destroy(weightGrid[index].collider);
					
					index++;
				}// for colomn
				
			}// for row
			
		}
	}
	
	public bool IsOnField(Vector3 position)
	{
		// leftTop must hold the smallest x and largest z, and rightBottom the largest x and
		// smallest z.
		if (position.x < leftTop.position.x || position.x > rightBottom.position.x)
		{
			return false;
		}
		if (position.z < rightBottom.position.z || position.z > leftTop.position.z)
		{
			return false;
		}
		return true;
	}
	
	public bool IsRightUnderTheGoal(Vector3 position)
	{
		// Treats both goals as lying on the z axis: with a goal at z = 14, points with |x| < 2.2
		// and |z| > 13.2 count as under it.
		if (Mathf.Abs(position.x) < 2.2f)
		{
			if (Mathf.Abs(position.z) > Mathf.Abs(north.ourGoal.transform.position.z) - 0.8f)
			{
				return true;
			}
			else if (Mathf.Abs(position.z) > Mathf.Abs(south.ourGoal.transform.position.z) - 0.8f)
			{
				return true;
			}
		}
		return false;
	}
	
	public float GetZoneWeight(Vector3 position, StateDictionary.TeamID teamID)
	{
		if (!IsOnField(position))
		{
			return wallWeight;
		}// if position out of court
		
		Team curTeam;

		if (teamID == StateDictionary.TeamID.NORTH_TEAM)
		{
			curTeam = north;
		}else if (teamID == StateDictionary.TeamID.SOUTH_TEAM)
		{
			curTeam = south;
		}else
			return 0;
		
		if (IsRightUnderTheGoal(position))
		{
			return wallWeight / 2f;
		}
		
		float distance = 1;
		float sightAngle = 1;
		float weight = 0;
		
		for (int index = inPlay.player.Length, i = 0; i < index; i++)
		{
			if (inPlay.player[i] == null || !inPlay.player[i].isInPlaying)
				continue;
			
			// Matching each player's height makes the distance horizontal.
			position.y = inPlay.player[i].transform.position.y;
			distance = Vector3.Distance(inPlay.player[i].transform.position, position);
			
			Vector3 vec = position - inPlay.player[i].transform.position;
			vec.Normalize();
			
			sightAngle = CalculateSight(vec, inPlay.player[i].transform.forward, inPlay.player[i].halfSightAngle);
			
			// Teammates lower the weight and opponents raise it 1.5 times as much, each scaled by
			// how far in front of that player the point lies.
			if (inPlay.player[i].teamID == teamID)
			{
				weight -= CalculateWeight(distance, distancePower, sightAngle);
			}else
			{
				weight += CalculateWeight(distance, distancePower, sightAngle) * enemyWeightFactor;
			}
			
		}// for
		
		
		
		Vector3 towardEnemyGoal = curTeam.enemyGoal.transform.position - position;
		towardEnemyGoal.y = 0;
		distance = towardEnemyGoal.magnitude;

		towardEnemyGoal = curTeam.ourGoal.transform.position - position;
		towardEnemyGoal.y = 0;
		sightAngle = towardEnemyGoal.magnitude;
		
		
		// sightAngle here holds the distance to our own goal. Near the enemy goal the weight drops
		// by up to 2, and near our own goal it rises by up to 2. For example, 1 unit from the
		// enemy goal subtracts about 1.40, while 5 units away subtracts only about 0.00025.
		weight -= CalculateWeight(distance, tendencyToTheGoal, 1) - CalculateWeight(sightAngle, tendencyToTheGoal, 1);
		
		
		
		return weight;
	}
	
	public float GetZoneWeight(Vector3 position, PlayerInfo player)
	{
		// Only the player's team is used, so this gives the same result as the team overload.
		return GetZoneWeight(position, player.teamID);
	}
	
	
	
	float CalculateSight(Vector3 direction, Vector3 forward, float halfSightAngle)
	{
		// Dot of facing and the unit direction, clamped to 0..1: 1 straight ahead, about 0.707 at
		// 45°, and 0 at or beyond 90°.
		float prefactor = Mathf.Clamp(Vector3.Dot(forward, direction), 0f, 1f);
		
		return  prefactor;
	}
	
	float CalculateWeight(float distance, float power, float sightFactor)
	{
		// Gaussian in distance, 2·s·exp(-(3d/p)²): with p = -2, d = 0 gives 2 and d = 1 gives
		// 2·exp(-2.25) ≈ 0.21.
		return sightFactor * constantFactor * Mathf.Exp( -Mathf.Pow( distance*3/power, 2 ) );
	}
	
	public float GetOpenZoneWeight(Vector3 position, PlayerInfo player)
	{
		
		Team curTeam = player.team;
		if (position.x < leftTop.position.x || position.x > rightBottom.position.x)
		{
			return wallWeight;
		}
		if (position.z < rightBottom.position.z || position.z > leftTop.position.z)
		{
			return wallWeight;
		}
		
		if (IsRightUnderTheGoal(position))
		{
			// Unlike GetZoneWeight, the area under a goal gets the full wallWeight here.
			return wallWeight;
		}
		
		float weight = 0;
		
		
		float distancefromEnemyGoal = Vector3.Distance(curTeam.enemyGoal.transform.position, position);
		float distancefromOurGoal = Vector3.Distance(curTeam.ourGoal.transform.position, position);
		
		float distance = 1;
		float sightAngle = 1;
		
		
		for (int index = 0; index < inPlay.player.Length; index++)
		{
			if (inPlay.player[index] == null || !inPlay.player[index].isInPlaying)
				continue;
			
			position.y = inPlay.player[index].transform.position.y;
			distance = Vector3.Distance(inPlay.player[index].transform.position, position);
			
			Vector3 vec = position - inPlay.player[index].transform.position;
			vec.Normalize();
			
			
			// Every other player, whether teammate (×2) or opponent (×1.5), raises the weight
			// regardless of facing; only the player himself lowers it, scaled by his own facing,
			// so points just ahead of him and away from others score lowest.
			if (inPlay.player[index] != player)
			{
				if (inPlay.player[index].teamID == player.teamID)
				{
					// its u
					weight += CalculateWeight(distance, distancePower, 1) * neighborTeamMateFactor;
					
				}else
				{
					// its enemy
					weight += CalculateWeight(distance, distancePower, 1) * enemyWeightFactor;
				}
			}else
			{
				// its me
				sightAngle = CalculateSight(vec, inPlay.player[index].transform.forward, inPlay.player[index].halfSightAngle);
				
				weight -= CalculateWeight(distance, distancePower, sightAngle);
			}
			
			
			
		}//.. for
		
		
		// calculate weight cause the goal
		Vector3 towardEnemyGoal = curTeam.enemyGoal.transform.position - position;
		towardEnemyGoal.y = 0;
		distancefromEnemyGoal = towardEnemyGoal.magnitude;
		
		
		towardEnemyGoal = curTeam.ourGoal.transform.position - position;
		towardEnemyGoal.y = 0;
		distancefromOurGoal = towardEnemyGoal.magnitude;
		
		// Same goal term as GetZoneWeight, measured horizontally.
		weight -= CalculateWeight(distancefromEnemyGoal, tendencyToTheGoal, 1) - CalculateWeight(distancefromOurGoal, tendencyToTheGoal, 1);
		
		return weight;
	}
	
}
