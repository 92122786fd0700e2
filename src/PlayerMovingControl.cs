/*
 * Moves one player with a NavMeshAgent through a coroutine that polls every 0.05 seconds while the
 * component is enabled. Callers set intent with MoveTo (a point, or a Transform to chase), LookAt
 * and Stop. The loop turns that intent into agent destinations, pushing each one away from other
 * players and clamping it to the court. Near the destination, with a look target and no ball, it
 * slides the agent with Warp while turning toward the target instead of pathing. Each pass writes
 * velocity, speed and side angle back into PlayerInfo and triggers the AI state's idle or run
 * animation.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NavMeshAgent))]
public class PlayerMovingControl : MonoBehaviour 
{
    public float backwardSpeed = 1.5f;

    public float forwardSpeed = 3f;


    public float dribbleSpeed = 2.5f;

    public float sideMovingSpeed = 2f;

    public float acceleration = 20f;

    public float angularSpeed = 1200f;

    /// <summary>
    /// Multiplied by deltaTime for the facing lerp while sliding; at 0.05 s this turns half of the
    /// remaining angle per pass.
    /// </summary>
    float rotationSpeed = 10f;

    public PlayerInfo player;

    public NavMeshAgent navMeshAgent;

    public bool showDestination = false;

    public Vector3 groundDestination;

    public const float loopPeriod = 0.05f;

    public float distanceFromDestination;

    public bool haveDestination = false;

    Vector3 destination;

    Vector3 goundLookDestination;

    Transform chaseTarget;

    bool haveLookTarget;

    public Transform lookTarget;

    float distanceToDestination;

    GameObject debugDestinationBall;

    Vector3 lookDirection;

	/// <summary>
	/// Gates MoveTo and SetGroundDestination only; Stop and SetPosition still act while it is
	/// false.
	/// </summary>
	bool isMoveable;

	void Awake()
	{
		navMeshAgent = GetComponent<NavMeshAgent>();
		isMoveable = true;
		navMeshAgent.speed = forwardSpeed;
		navMeshAgent.angularSpeed = angularSpeed;
		navMeshAgent.acceleration = acceleration;

	}

	Vector3 previousPosition;
	float previousTime;

	void Start () 
	{
		// PlayerInfo.Awake has already assigned player, since all Awake calls run before Start.
		player.maxSpeed = forwardSpeed;
		previousPosition = transform.position;
		previousTime = Time.time;

        StartCoroutine(UpdateMoving());
	}
	
	IEnumerator UpdateMoving()
	{
		// enabled is checked once per pass, so disabling the component ends the loop at its next
		// wake.
		while(enabled)
		{
			float deltaTime = Time.time - previousTime;
			previousTime = Time.time;

            // During a jump ball the player is stopped each pass, and the velocity update is
            // skipped.
            if (player.ball.state == StateDictionary.BallState.JUMP_BALL)
            {
                Stop();
                yield return new WaitForSeconds(loopPeriod);
                continue;
            }

			// A chased Transform is re-read every pass, so the destination follows it as it moves.
			if(chaseTarget)
			{
				destination = chaseTarget.transform.position;
				SetGroundDestination(destination);
			}
			
			if(haveDestination)
			{
				if(player.havingBall)
					navMeshAgent.speed = dribbleSpeed;
				else
					navMeshAgent.speed = forwardSpeed;
				// The target is trimmed from the flattened groundDestination, but the distance is
				// measured to destination, which keeps its height.
				Vector3 trimedDestination = TrimDestination(groundDestination);
				Vector3 delta = destination - transform.position;
				distanceToDestination = delta.magnitude;
				// Within 0.3 units no new order is issued and distanceFromDestination is left
				// unchanged.
				if(distanceToDestination > 0.3f)
				{
					if(lookTarget != null)
					{
						// The slide covers sideMovingSpeed × deltaTime per pass, for example 2 ×
						// 0.05 = 0.1 units, and is pushed off other players and clamped before the
						// Warp.
						if(distanceToDestination < 1f && !player.havingBall)
						{
							delta.Normalize();
							trimedDestination = TrimDestination(transform.position + (delta * sideMovingSpeed * deltaTime));
							navMeshAgent.Warp(trimedDestination);
							goundLookDestination = lookTarget.transform.position;
							goundLookDestination.y = 0f;
							lookDirection = goundLookDestination - transform.position;
							lookDirection.y = 0f;
							lookDirection.Normalize();
							transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(lookDirection), deltaTime * rotationSpeed);
						}
						else if(navMeshAgent.enabled)
						{
							navMeshAgent.SetDestination(trimedDestination);
						}
					}
					else if(navMeshAgent.enabled)
					{
						navMeshAgent.SetDestination(trimedDestination);
					}
					distanceFromDestination = Vector3.Distance(navMeshAgent.destination, transform.position);
				}
				if(showDestination)
				{
					if(!debugDestinationBall)
					{
						debugDestinationBall = GameObject.CreatePrimitive(PrimitiveType.Cube);
						debugDestinationBall.transform.localScale = new Vector3(0.2f,0.2f,0.2f);
						debugDestinationBall.name = "Debug Destination Ball";
						debugDestinationBall.transform.parent = transform;
						Destroy(debugDestinationBall.collider);
					}
					
					debugDestinationBall.SetActive(true);
					debugDestinationBall.transform.position = groundDestination;
				}
				else if(debugDestinationBall)
				{
					debugDestinationBall.SetActive(false);
				}
			}
			else if(lookTarget != null)
			{
				goundLookDestination = lookTarget.transform.position;
				goundLookDestination.y = 0f;
				lookDirection = goundLookDestination - transform.position;
				lookDirection.y = 0f;
				lookDirection.Normalize();
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(lookDirection), deltaTime * 6f);
			}


			Vector3 deltaPosition = transform.position - previousPosition;
			previousPosition = transform.position;
			
			// Speed comes from position change over measured time, so Warp moves count toward it
			// too.
			// The first pass runs in Start's frame, when no time has passed yet.
			player.velocity = deltaTime > 0f ? (deltaPosition / deltaTime) : Vector3.zero;
			player.speed = player.velocity.magnitude;
            // +1 means moving toward the player's right, −1 toward the left, and 0 means moving
            // straight ahead, straight back, or standing still.
            player.angle = Vector3.Dot(transform.right, player.velocity.normalized);

			if (player.aiSystem.gameObject.activeSelf) 
			{
				if (player.speed <= 0.001f) player.aiSystem.currentState.Callback_PlayIdleAnimation();
				else player.aiSystem.currentState.Callback_PlayRunAnimation();
			}

			yield return new WaitForSeconds(loopPeriod);
		}
	}

	public void TurnOffNav()
	{
		Stop();
		isMoveable = false;
	}

	public void TurnOnNav()
	{
		isMoveable = true;
	}

    public void AllClear()
    {
        ClearLookTarget();
        Stop();
        ClearChase();
    }

    /// <summary>
    /// The destination is reset to the current position, but chaseTarget is kept, so a chase sets a
    /// new destination on the next pass unless movement is blocked.
    /// </summary>
    public void Stop()
    {
        destination = transform.position;
        groundDestination = transform.position;
        groundDestination.y = 0;
        haveDestination = false;
        navMeshAgent.Stop();
    }

    public void MoveTo(Vector3 destination)
    {
		if(isMoveable)
		{
	        chaseTarget = null;
	        this.destination = destination;
	        SetGroundDestination(destination);
		}
    }

    /// <summary>
    /// The point destination stays as it was until the next pass reads the target.
    /// </summary>
    public void MoveTo(Transform target)
    {
        if (isMoveable)
        {
            chaseTarget = target;
        }
    }

    public void LookAt(Transform target)
    {
        lookTarget = target;
    }

    public void ClearChase()
    {
        chaseTarget = null;
    }

    public void ClearLookTarget()
    {
        lookTarget = null;
    }

	/// <summary>
	/// Out of play and during either throw-in, the destination is returned unchanged. Otherwise x
	/// is clamped between leftTop.x and rightBottom.x and z between rightBottom.z and leftTop.z,
	/// and any clamped result gets y = 0.
	/// </summary>
	Vector3 TrimDestination_Court(Vector3 destination)
	{
		if (player.ball.state == StateDictionary.BallState.OUT_OF_PLAY)
		{
			return destination;
		}
		else if (player.ball.state == StateDictionary.BallState.THROW_IN_NORTH)
		{
			return destination;
		}
		else if (player.ball.state == StateDictionary.BallState.THROW_IN_SOUTH)
		{
			return destination;
		}
		
		if (destination.x < player.zoneSystem.leftTop.position.x)
        {
			destination.x = player.zoneSystem.leftTop.position.x;
			destination.y = 0;
        }
		else if (player.zoneSystem.rightBottom.position.x < destination.x)
        {
			destination.x = player.zoneSystem.rightBottom.position.x;
			destination.y = 0;
        }
		
		if (destination.z < player.zoneSystem.rightBottom.position.z)
		{
			destination.z = player.zoneSystem.rightBottom.position.z;
			destination.y = 0;
		}
		else if (player.zoneSystem.leftTop.position.z < destination.z)
		{
			destination.z = player.zoneSystem.leftTop.position.z;
			destination.y = 0;
		}
		
		return destination;
	}

	/// <summary>
	/// For each other player closer than both agent radii plus 0.2, the destination is pushed
	/// straight away from them by the shortfall. Example: radii of 0.4 each give a margin of 1.0,
	/// so a point 0.6 away moves out 0.4. The pushes are applied one after another, so a later push
	/// can move the point back toward an earlier player.
	/// </summary>
	Vector3 TrimDestination(Vector3 destination)
	{
		destination.y = 0f;
		
		int count = player.inPlay.player.Length;
		for(int i = 0; i < count; i++)
		{
			PlayerInfo neighbor = player.inPlay.player[i];
			
			if(neighbor == this.player)
				continue;
			
			Vector3 toNeighbor = destination - neighbor.transform.position;
			float distance = toNeighbor.magnitude;
			
			float margin = neighbor.movingControl.navMeshAgent.radius + navMeshAgent.radius + 0.2f;
			
			if(distance < margin)
			{
				float needDelta = margin - distance;
				destination += (toNeighbor.normalized * needDelta);
			}
		}
		return TrimDestination_Court(destination);
	}

	void SetGroundDestination(Vector3 position)
	{
		if(isMoveable)
		{
			groundDestination = position;
			groundDestination.y = 0f;
			haveDestination = true;
		}
	}

	/// <summary>
	/// Teleports to the trimmed point and drops both the chase and the destination, whether or not
	/// movement is blocked.
	/// </summary>
	public void SetPosition(Vector3 position)
	{
		position.y = 0f;
		chaseTarget = null;
		haveDestination = false;
		navMeshAgent.Warp(TrimDestination(position));
	}
}
