/*
 * Keeps a per-player snapshot of the game situation: nearest teammate and enemy, players within a
 * radius, how open the player is and where they stand between the goals, the ball's direction and
 * distance, and an open direction to move toward. Awake creates an AISystem from the prefab and
 * links it, the moving control and the input controller back to this player, then disables every
 * child collider. Start launches a coroutine that refreshes these values every loopPeriod seconds
 * while play is not loading. GetLeastWeightPosition searches around the player for a low-weight
 * spot, and AllOff shuts everything down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(PlayerMovingControl))]
public class PlayerInfo : MonoBehaviour 
{
	public StateDictionary.PlayerPosition playerPosition;
	
	public bool isInPlaying = true;
	public bool leftHandTouchingBall = false;
	public bool rightHandTouchingBall = false;
	public bool havingBall = false;
	public StateDictionary.TeamID teamID;
	public AISystem aiSystem = null;
	public bool amIreceiver = false;
	public Vector3 passTarget;
	public bool shouldPass = false;
	public bool backCourtSign = false;
	public bool curUserInput = false;
	public InPlayManager inPlay = null;
	public Team team = null;
	public ZoneSystem zoneSystem;
	public BasketBall ball = null;
	public GameObject leftHand;
	public GameObject rightHand;
	public PlayerAnimationControl animationControl = null;
	public PlayerMovingControl movingControl = null;
	public PlayerInfo[] neighbor;
	public PlayerInfo nearestEnemy = null;
	public PlayerInfo nearestTeamMate = null;
	public int neighborCount;
	public int enemyInNeighborCount;
	public LinkedList<PlayerInfo> neighbors;
	public float distanceFromOurGoal;
	public float distanceFromEnemyGoal;
	public float reach = 1f;
	public float locationDegree;
    public float offensiveDegree;
    public float openDegree;
	public float halfSightAngle = 60f;
	public float groundDistanceFromBall;
	public float distanceFromBall;
	public Vector3 ballDirection;
	public float blockProbability = 40f;
	public float stealTryIntervalTime = 3.5f;
	public float stealSuccessProbability = 50f;
	public float stealUserSuccessProbability = 60f;
	public float stealUserSuccessAngle = 150f;
	public float shootUserProbability = 100f;
	public float stealUserCoolTime = 1f;
	public float shootProbability = 70f;
	public float ballWatchingTime = 0f;
	public Vector3 enemyGoalDirection;
    public Vector3 ourGoalDirection;
    public Vector3 openDirection;
	public float openWeight;
	public Transform destinationBall;
	public bool showOpenDiretion = false;
	/// <summary>
	/// Number of directions sampled around a full turn in CheckOpenDirection; 12 gives 30° steps.
	/// </summary>
	public const int openDirectionCheckDensity = 12;
	/// <summary>
	/// Samples taken along each direction, at distances 1, 1.7 and 2.4 from the player.
	/// </summary>
	public const int openDirectionCheckRange = 3;
	/// <summary>
	/// Used both as the neighbor cutoff and as the falloff distance in CalculateOpenDegree.
	/// </summary>
	public const float neighborRadius = 4f;
	/// <summary>
	/// Seconds between refreshes; the same value is also used as the debug quad's height and the
	/// debug cube's x scale.
	/// </summary>
	public const float loopPeriod = 0.1f;
	public Vector3 velocity;
	public float maxSpeed;
	public float speed = 0f;
	public float angle = 0f;
	/// <summary>
	/// Added to offensiveDegree while the ball is held, and reduced by elapsed seconds on every
	/// refresh while holding.
	/// </summary>
	public float havingBallBonus;
	public Transform headBone;
	const float PI = 3.1415925f;
	private GameObject openDirecitonCube;
	private GameObject leastPointCube;
	private GameObject debugPassReceiverMark;
	public AISystem aiSystemPrefab;
	public StateDictionary.PersonalActionState actionState;
	public Player_InputController inputController;

	/// <summary>
	/// Real elapsed time between refreshes is measured rather than assumed, because WaitForSeconds
	/// can wake later than loopPeriod.
	/// </summary>
	float previousTime;
	float deltaTime;

	void Awake()
	{
		Init_AISystem();

		movingControl = GetComponent<PlayerMovingControl>();
		movingControl.player = this;
		neighbors = new LinkedList<PlayerInfo>();
		shouldPass = false;
		amIreceiver = false;
		backCourtSign = false;
		ballWatchingTime = 0f;
		Set_ColliderSig(false);
    }

    Collider[] collArray;

    /// <summary>
    /// The collider list is cached on the first call, so colliders added to children afterwards are
    /// not toggled.
    /// </summary>
    public void Set_ColliderSig(bool sig)
    {
        if (collArray == null)
        {
            collArray = GetComponentsInChildren<Collider>();
        }

        for (int i = 0; i < collArray.Length; i++)
        {
            collArray[i].enabled = sig;
        }
    }

	void Init_AISystem()
	{
		// Replaces any AISystem already assigned, so this player keeps a single instance.
		if(aiSystem != null)
			Destroy(aiSystem.gameObject);
		
		aiSystem = Instantiate(aiSystemPrefab) as AISystem;
		aiSystem.transform.parent = transform;
		
		if (aiSystem)
		{
            aiSystem.player = this;
		}

		if (inputController != null) 
		{
			inputController.player = this;
			inputController.aiSystem = aiSystem;
		}
	}
	
	void Start()
	{
		previousTime = Time.time;

		StartCoroutine(PlayerInfoUpdate());
	}
	
	IEnumerator PlayerInfoUpdate()
	{
		// The loop only begins after one rendered frame has ended and one physics step has run.
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		while(true)
		{
			// previousTime is kept current while loading, so the first deltaTime afterwards does
			// not include the loading time.
			if(inPlay.playState == StateDictionary.PlayState.LOADING)
			{
				previousTime = Time.time;
				yield return null;
				continue;
			}
			deltaTime = Time.time - previousTime;
			previousTime = Time.time;
			
			// Order matters: CalculateLocationDegree sets enemyGoalDirection, which the
			// open-degree and open-direction steps read, and CalculateOffensiveDegree sums the
			// open and location degrees computed just before it.
			UpdateNearest();
			FindNeightbors();
			CalculateLocationDegree();
			CalculateOpenDegree();
			CalculateOffensiveDegree();
			CheckOpenDirection();
			UpdateBallPosition();
			
			if(inPlay.showDebugMode)
			{
				if(debugPassReceiverMark == null)
				{
					// The marker quad is created once, stripped of its collider and parented to
					// the player; afterwards it is only shown or hidden to mark the pass receiver.
					debugPassReceiverMark = GameObject.CreatePrimitive(PrimitiveType.Quad);
					debugPassReceiverMark.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
					Destroy(debugPassReceiverMark.collider);
					debugPassReceiverMark.transform.parent = transform;
					debugPassReceiverMark.transform.localPosition = new Vector3(0f, loopPeriod, 0f);
				}
				if(amIreceiver)
					debugPassReceiverMark.SetActive(true);
				else
					debugPassReceiverMark.SetActive(false);
			}
			
			// Example: a bonus of 2 after one 0.1 s refresh becomes 1.9.
			if(havingBall)
				havingBallBonus -= deltaTime;
			
			
			// ballWatchingTime grows only while the ball is free or in a shot and lies in front of
			// the player, meaning forward and ballDirection have a positive dot product. Any other
			// case resets it to 0.
			if(ball.state == StateDictionary.BallState.FREE || ball.state == StateDictionary.BallState.SHOOTING_BALL)
			{
				if(Vector3.Dot(transform.forward, ballDirection) > 0f)
				{
					ballWatchingTime += deltaTime;
				}
				else
				{
					ballWatchingTime = 0f;
				}
			}
			else
			{
				ballWatchingTime = 0f;
			}


			// For the user-controlled player, the arrow UI points at this player during defense
			// and is hidden otherwise.
			if( curUserInput )
			{
				if (team.actionState == StateDictionary.TeamActionState.DEFENSE) 
				{
					inPlay.root_InGameUI.ArrowToPlayer_SetPlayer(this, inPlay.gameViewCamera.camera);
				}
				else 
				{
					inPlay.root_InGameUI.ArrowToPlayer_Disalble();
				}
			}
			
			yield return new WaitForSeconds(loopPeriod);
		}
	}
	


	
	/// <summary>
	/// Rebuilds the neighbor list from every player except this one that is strictly closer than
	/// neighborRadius, counting those with another teamID as enemies. It then copies the list into
	/// a newly allocated array.
	/// </summary>
	void FindNeightbors()
	{
		neighbors.Clear();
		enemyInNeighborCount = 0;
		int count = inPlay.player.Length;
		for(int i = 0; i < count; i++)
		{
			if(inPlay.player[i] == this)
				continue;
			float distance = Vector3.Distance(inPlay.player[i].transform.position, transform.position);
			if(distance < neighborRadius)
			{
				neighbors.AddLast(inPlay.player[i]);
				if(inPlay.player[i].teamID != teamID)
					enemyInNeighborCount++;
			}
		}
		neighborCount = neighbors.Count;
		neighbor = new PlayerInfo[neighbors.Count];
		neighbors.CopyTo(neighbor, 0);
	}
	
	void UpdateBallPosition()
	{
		// distanceFromBall is full 3D, groundDistanceFromBall ignores height, and ballDirection is
		// the unit vector toward the ball, including its height.
		Vector3 toBall = ball.transform.position - transform.position;
		distanceFromBall = toBall.magnitude;
		ballDirection = toBall.normalized;
		toBall.y = 0f;
		groundDistanceFromBall = toBall.magnitude;
	}
	
	/// <summary>
	/// Scans the north and south teams separately, each with its own running minimum (−1 means no
	/// candidate yet). The team equal to this player's team sets nearestTeamMate and the other sets
	/// nearestEnemy. A team with no other players leaves its field at the previous value.
	/// </summary>
	void UpdateNearest()
	{
		float distance = -1f;
		int count = zoneSystem.north.player.Length;
		for(int i = 0; i < count; i++)
		{
			if(zoneSystem.north.player[i] == this)
				continue;
			float d = Vector3.Distance(zoneSystem.north.player[i].transform.position, transform.position);
			if(distance < 0f || d < distance)
			{
				distance = d;
				if(zoneSystem.north == team)
					nearestTeamMate = zoneSystem.north.player[i];
				else
					nearestEnemy = zoneSystem.north.player[i];
			}
		}
		
		distance = -1f;
		count = zoneSystem.south.player.Length;
		for(int i = 0; i < count; i++)
		{
			if(zoneSystem.south.player[i] == this)
				continue;
			float d = Vector3.Distance(zoneSystem.south.player[i].transform.position, transform.position);
			if(distance < 0f || d < distance)
			{
				distance = d;
				if(zoneSystem.south == team)
					nearestTeamMate = zoneSystem.south.player[i];
				else
					nearestEnemy = zoneSystem.south.player[i];
			}
		}
	}
	
	
	
	/// <summary>
	/// Ratio of ground distance to our goal over ground distance to the enemy goal, clamped to
	/// 0..10. Example: 12 from our goal and 3 from the enemy goal gives 4. Right under the goal it
	/// is 0, and the goal directions and distances keep their previous values.
	/// </summary>
	void CalculateLocationDegree()
	{
		if(inPlay.zoneSystem.IsRightUnderTheGoal(transform.position))
		{
			locationDegree = 0f;
		}
		else
		{
			ourGoalDirection = team.ourGoal.position - transform.position;
			ourGoalDirection.y = 0;
			distanceFromOurGoal = ourGoalDirection.magnitude;
			ourGoalDirection.Normalize();
			
			enemyGoalDirection = team.enemyGoal.position - transform.position;
			enemyGoalDirection.y = 0;
			distanceFromEnemyGoal = enemyGoalDirection.magnitude;
			enemyGoalDirection.Normalize();
			
			locationDegree = Mathf.Clamp((distanceFromOurGoal / distanceFromEnemyGoal), 0f, 10f);
		}
	}
	
	/// <summary>
	/// Sweeps 12 directions starting at enemyGoalDirection, rotating 30° about y each step, and
	/// sums the open-zone weight at three points along each. The lowest sum wins; ties keep the
	/// earlier direction. If no sum is below 1000, openDirection keeps its previous value.
	/// </summary>
	void CheckOpenDirection()
	{
		Quaternion quaternion = Quaternion.Euler(0f,360f / openDirectionCheckDensity,0f);
		Vector3 direction = enemyGoalDirection;
		
		openWeight = 1000f;
		
		for(int i = 0; i < openDirectionCheckDensity; i++)
		{
			float attack = 0f;
			float step = 0.7f;
			float d = 1f;
			for(int k = 0; k < openDirectionCheckRange; k++)
			{	
				float weight = zoneSystem.GetOpenZoneWeight(transform.position + (direction * d), this);
				attack += weight;
				
				d += step;
			}
			
			if(attack < openWeight)
			{
				openWeight = attack;
				openDirection = direction;
			}
			
			direction = quaternion * direction;
		}
		
		if(showOpenDiretion)
		{
			if(!openDirecitonCube)
			{
				openDirecitonCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				openDirecitonCube.name = "Open Direction Cube";
				openDirecitonCube.transform.localScale = new Vector3(loopPeriod, 1f, 1f);
				openDirecitonCube.transform.parent = transform;
				Destroy(openDirecitonCube.collider);
			}
			
			openDirecitonCube.SetActive(true);
			openDirecitonCube.transform.position = transform.position + openDirection;
			openDirecitonCube.transform.rotation = Quaternion.LookRotation(openDirection);
		}
		else if(openDirecitonCube)
		{
			openDirecitonCube.SetActive(false);
		}
	}
	
	/// <summary>
	/// shouldPass forces a fixed −100. Otherwise the result is openDegree + locationDegree, plus
	/// havingBallBonus while holding the ball; for example, 3 + 2 + 0.5 = 5.5.
	/// </summary>
	void CalculateOffensiveDegree()
	{
		if(shouldPass)
		{
			offensiveDegree = -100f;
			return;
		}
		
		offensiveDegree = 0f;
		if(havingBall)
			offensiveDegree += havingBallBonus;
		offensiveDegree += openDegree + locationDegree;
	}
	
	/// <summary>
	/// Each enemy adds 5/3 × weight. Beyond neighborRadius the weight is 1. Inside it, the weight
	/// is closeness ((4 − distance) / 4) times how far the enemy lies toward the enemy goal ((dot +
	/// 1) / 2, from 1 straight goalward to 0 straight behind). Example: five far enemies give about
	/// 8.33, while an enemy 2 units straight goalward adds 0.5 × 5/3 ≈ 0.83.
	/// </summary>
	void CalculateOpenDegree()
	{
		Team enemyTeam = team.enemyTeam;
		openDegree = 0f;
		int count = enemyTeam.player.Length;
		for(int i = 0; i < count; i++)
		{
			Vector3 direction = enemyTeam.player[i].transform.position - transform.position;
			float distance = direction.magnitude;
			
			float weight = 1f;
			if(distance > neighborRadius) weight = 1f;
			else
			{
				weight = (((neighborRadius - distance) / neighborRadius) * ((Vector3.Dot(enemyGoalDirection, direction.normalized) + 1f) * 0.5f));
			}
			
			openDegree += (5f * weight) / 3f;
		}
	}
	
	/// <summary>
	/// Checks rings from startRadius outward in steps of period, RoundToInt(radius / period) rings
	/// in all. Each ring has floor(circumference / period) steps and count + 1 candidates, so a
	/// ring's direction ends one step past where it began, and the next ring starts there. The
	/// current position's open weight is the bar to beat. Off-field points and points right under
	/// the goal are skipped, and the current position is returned if nothing beats the bar.
	/// Example: radius 3, period 1, startRadius 1 gives rings at 1, 2 and 3; the first has 6 steps
	/// of 60°.
	/// </summary>
	public Vector3 GetLeastWeightPosition(float radius, float period, float startRadius)
	{
		float r = startRadius;
		int cases = Mathf.RoundToInt(radius / period);
		Vector3 radiusDirection = transform.forward;
		Vector3 target = transform.position;
		Vector3 candidate;

		float minWeight = zoneSystem.GetOpenZoneWeight(transform.position, this);
		for(int k = 0; k < cases; k++)
		{
			float circumference = 2f * PI * r;
			int count = Mathf.FloorToInt(circumference / period);
			Quaternion rotation = Quaternion.Euler(0f, 360f / count, 0f);

			for(int n = 0; n <= count; n++)
			{
				candidate = transform.position + radiusDirection * r;
				radiusDirection = rotation * radiusDirection;

				if(!inPlay.zoneSystem.IsOnField(candidate) || inPlay.zoneSystem.IsRightUnderTheGoal(candidate))
					continue;

				float weight = zoneSystem.GetOpenZoneWeight(candidate, this);

				if(weight < minWeight)
				{
					minWeight = weight;
					target = candidate;
				}
			}

			r += period;
		}

		if(inPlay.showDebugMode)
		{
			if(!leastPointCube)
			{
				leastPointCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				leastPointCube.name = "Least Weight Point";
				leastPointCube.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				leastPointCube.transform.parent = transform;
				Destroy(leastPointCube.collider);
				
				// The colour is chosen once, when the cube is created: red for the south team,
				// yellow for any other.
				if(teamID == StateDictionary.TeamID.SOUTH_TEAM)
				{
					leastPointCube.renderer.material.SetColor("_Color", Color.red);
				}
				else
				{
					leastPointCube.renderer.material.SetColor("_Color", Color.yellow);
				}
			}
			
			leastPointCube.SetActive(true);
			leastPointCube.transform.LookAt(transform.position);
			leastPointCube.transform.position = target;
		}
		else if(leastPointCube)
		{
			leastPointCube.SetActive(false);
		}
		return target;
	}
	
	/// <summary>
	/// Samples a single ring using GetZoneWeight by teamID instead of the open-zone weight. The
	/// start value of 10000 means the first valid candidate below it wins. Example: radius 2,
	/// period 1 gives floor(12.57) = 12 steps of 30°, with 13 candidates where the first is
	/// repeated.
	/// </summary>
	public Vector3 GetLeastWeightPosition(float radius, float period)
	{
		Vector3 radiusDirection = transform.forward;
		Vector3 target = transform.position;
		float minWeight = 10000f;
		Vector3 candidate;
		float circumference = 2f * PI * radius;
		int count = Mathf.FloorToInt(circumference / period);
		Quaternion rotation = Quaternion.Euler(0f, 360f / count, 0f);

		for(int i = 0; i <= count; i++)
		{
			candidate = transform.position + radiusDirection * radius;
			radiusDirection = rotation * radiusDirection;

			if(!inPlay.zoneSystem.IsOnField(candidate) || inPlay.zoneSystem.IsRightUnderTheGoal(candidate))
				continue;

			float weight = zoneSystem.GetZoneWeight(candidate, teamID);

			if(weight < minWeight)
			{
				minWeight = weight;
				target = candidate;
			}
		}
		
		
		
		if(inPlay.showDebugMode)
		{
			if(!leastPointCube)
			{
				leastPointCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				leastPointCube.name = "Least Weight Point";
				leastPointCube.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				leastPointCube.transform.parent = transform;
				Destroy(leastPointCube.collider);
				
				if(teamID == StateDictionary.TeamID.SOUTH_TEAM)
				{
					leastPointCube.renderer.material.SetColor("_Color", Color.red);
				}
				else
				{
					leastPointCube.renderer.material.SetColor("_Color", Color.yellow);
				}
			}
			
			leastPointCube.SetActive(true);
			leastPointCube.transform.LookAt(transform.position);
			leastPointCube.transform.position = target;
		}
		else if(leastPointCube)
		{
			leastPointCube.SetActive(false);
		}
		return target;
	}
	
	/// <summary>
	/// Shuts the player down fully; the movement coroutine ends on its next check because enabled
	/// is false, and this one's update loop is stopped here.
	/// </summary>
	public void AllOff()
	{
		StopAllCoroutines();
		movingControl.AllClear();
		movingControl.enabled = false;
		movingControl.navMeshAgent.enabled = false;
		inputController.enabled = false;
		animationControl.enabled = false;
		animationControl.bipedIK.enabled = false;
		enabled = false;
		aiSystem.gameObject.SetActive(false);
	}
}
