/*
 * Drives the game ball: it predicts where an airborne ball will touch the floor, pins the ball
 * between a catching player's hands, damps it and changes its state on collisions, switches the
 * pass and shot particle effects from that state, and scores made shots. The state field is the
 * shared contract: OnCollisionEnter and outside callers change it, and LateUpdate turns it into
 * effects. InPlayManager (inPlay) supplies the ball owner, rules, debug mode and UI.
 * Set_ShootPosInfo must run before Proccess_ShootSuccess, which uses and then clears the stored
 * shooter, score and text.
 */
using UnityEngine;

public class BasketBall : MonoBehaviour {

    public InPlayManager inPlay;
    public StateDictionary.BallState state = StateDictionary.BallState.NONE;

    public Vector3 size;

    // 0 이하에서 착지할경우 발생할 에러상황을 catch 하기 위한 땅에서의 착지 예상 위치
    public Vector3 landingPosition;
    // 땅에서의 위치
    public Vector3 groundPosition;
    // 땅에서의 속력
    public Vector3 groundVelocity;

    // 슛으로 공이 나간 시간을 체크
    private float startTime;
    // 공 착지 예상 위치를 보여주기 위한 디버그 오브젝트
    private GameObject landingDebugObj;

    // 공 높이 오브젝트의 중간값
    public float centerOffset;

    // 플레이어가 공을 잡은 경우 손에 숑 넣어주도록 처리
    public PlayerInfo actionPlayer;
    private PlayerInfo shooter;

    // 패스, 슛 시에 표시할 이펙트
    public ParticleSystem effect_Pass;
    public ParticleSystem effect_Shoot;

    // 슛, 패스로 조작중인 상태에서는 공 컬리젼과 플레이어의 컬리젼을 없앤다.
    private bool isGoHand = false;

    public bool enableBlockBall = false;

	void Start () {
        // World-space radius of a uniformly scaled ball: the sphere collider's radius times the x
        // scale, e.g. radius 0.5 at scale 0.24 gives 0.12.
        centerOffset = transform.localScale.x * ((SphereCollider)collider).radius;
	}

    /// <summary>
    /// Records the catching player. Only when the ball moves at 2 units/s or less does it become
    /// kinematic, so that FixedUpdate can pin it between the hands; a faster ball keeps its
    /// physics. Either way the grab is released 0.7 s later by Invoke_ClearActionPlayer.
    /// </summary>
    public void Set_LiftActionPlayer(PlayerInfo player) {
        actionPlayer = player;

        if (rigidbody.velocity.magnitude <= 2f)
        {
            isGoHand = true;
          

            rigidbody.isKinematic = true;

          
        }

        Invoke("Invoke_ClearActionPlayer", 0.7f);
    }
    /// <summary>
    /// Records the player without the hand snap, so isGoHand keeps its value; the player is cleared
    /// after 0.5 s.
    /// </summary>
    public void Set_ActionPlayer(PlayerInfo player) {
        actionPlayer = player;
        Invoke("Invoke_ClearActionPlayer", 0.5f);
    }
    /// <summary>
    /// Ends a grab. Physics comes back only when no player owns the ball; an owned ball stays
    /// kinematic. CancelInvoke drops every pending Invoke on this component, so if both setters
    /// queued a clear, only the first one runs.
    /// </summary>
    public void Invoke_ClearActionPlayer() {
        actionPlayer = null;
        isGoHand = false;

        if (inPlay.ballOwner == null)
        {
            rigidbody.isKinematic = false;
        }
        CancelInvoke();
    }

    void FixedUpdate() {

        // 공을 양손의 중간 위치로 옮겨준다.
        if (actionPlayer != null && isGoHand)
        {
            Vector3 rightPos = actionPlayer.rightHand.transform.position;
            Vector3 leftPos = actionPlayer.leftHand.transform.position;
            // Midpoint of the two hands, right + (left - right) * 0.5; e.g. hands at x 1 and x 3
            // give x 2.
            Vector3 interPos = rightPos + ((leftPos - rightPos) * 0.5f);

            transform.position = interPos;
        }
        else if (rigidbody.isKinematic == false)
        {
            // 계산을 위해 땅에서의 현재 위치와 속력을 측정
            groundPosition = transform.position;
            // Flattened copies of position and velocity are refreshed on each physics step while
            // the ball is under physics, so readers get current ground-plane values.
            groundPosition.y = 0f;

            groundVelocity = rigidbody.velocity;
            groundVelocity.y = 0f;

            // Above 0.5 the landing point is predicted; at or below it, the ball counts as landing
            // where it is.
            if (transform.position.y > 0.5f)
            {
                CalculateLandingPosition();
            }
            else
            {
                landingPosition = transform.position;
                landingPosition.y = 0f;
            }
            

        }
    }

    void CalculateLandingPosition()
    {
        // Half of gravity: the a in h + v t + a t^2 = 0, which gives the height over time.
        float gravity = Physics.gravity.y * 0.5f;

        float g = rigidbody.velocity.y;
        float h = transform.position.y;

        // 근의 공식
        float det = g * g - 4.0f * gravity * h;
        
        // 착지 시간
        
        if (det >= 0)
        {
            // The root of the height equation that lies ahead in time. Example: v = 0, h = 4.9 and
            // gravity -9.8 give a = -4.9, det = 96.04, and t = (0 - 9.8) / -9.8 = 1 s.
            float t = (-g - Mathf.Sqrt(det)) / (2.0f * gravity);

            // 공 높이는 0 이상이어야하니, t < 0 에러.
            if (t < 0)
            {
                Debug.LogError(" t = " + t);
            }

            // Landing spot = current position plus horizontal velocity times t, flattened to y 0.
            // Velocity (2, 0, 3), t = 1 and position (1, 4.9, 0) give (3, 0, 3).
            landingPosition = rigidbody.velocity;
            landingPosition.y = 0;
            landingPosition = landingPosition * t + transform.position;
            landingPosition.y = 0;
        }
        else
        {
            // No real root, so the point straight below the ball is used instead.
            Debug.LogError(" det = " + det);
            landingPosition = transform.position;
            landingPosition.y = 0f;
        }

        if(inPlay.showDebugMode == true)
        {
            // The debug cube is made once, sized like the ball, and loses its collider so it
            // cannot hit the ball or the players.
            if(!landingDebugObj)
            {
                landingDebugObj = GameObject.CreatePrimitive(PrimitiveType.Cube);
                landingDebugObj.transform.localScale = transform.lossyScale;
                GameObject.Destroy(landingDebugObj.collider);
            }
            landingDebugObj.transform.position = landingPosition;
        }
    }

    void OnCollisionEnter(Collision collision) {

        // Speed is read once, before any damping below, so every threshold compares the same
        // value.
        float velocitySpeed;
        velocitySpeed = rigidbody.velocity.magnitude;

        if (collision.collider.CompareTag("Goal"))
        {
            // 골대 테두리에 충돌 시 공격 2.5초룰 초기화
            inPlay.gameRule.GameRule_OffenseSecondClear();

            if (state == StateDictionary.BallState.SHOOTING_BALL)
            {
                Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingBounce);
            }

            // Rim hits lose speed in tiers: 15 or more halves it (20 becomes 10), 7 to under 15
            // keeps 70%, and slower hits are left as they are.
            if(velocitySpeed >= 15f)
            {
                rigidbody.velocity *= 0.5f;
            }

            else if(velocitySpeed >= 7f)
            {
                rigidbody.velocity *= 0.7f;
            }

           
        }
        // 슛 -> 바운드 맞고 들어가게
        if (state == StateDictionary.BallState.SHOOTING_BALL)
        {
           
            // Any first contact ends a shot. This includes the rim case above, which has already
            // run, so a rim hit is damped there and then drops to FREE here.
            state = StateDictionary.BallState.FREE;

            // Floor and wall contacts during a shot keep 70% of the speed below 15 and 30% at 15
            // or more, e.g. 20 drops to 6.
            if (collision.collider.CompareTag("Floor"))
            {
                if (velocitySpeed < 15f)
                {
                    rigidbody.velocity *= 0.7f;
                }
                else if (velocitySpeed >= 15f)
                {
                    rigidbody.velocity *= 0.3f;
                }
            }
            else if (collision.collider.CompareTag("Wall"))
            {
                if (velocitySpeed < 15f)
                {
                    rigidbody.velocity *= 0.7f;
                }
                else if (velocitySpeed >= 15f)
                {
                    rigidbody.velocity *= 0.3f;
                }
            }

            // Set true only when the shot's first contact is a Player collider; any other first
            // contact clears it.
            enableBlockBall = collision.collider.CompareTag("Player");
     
        }
        else if (collision.collider.CompareTag("Wall"))
        {
            // 벽에 닿으면 멈추도록 (임의로 설정)
            if (state == StateDictionary.BallState.PASS || state == StateDictionary.BallState.BOUNDPASS)
            {
                state = StateDictionary.BallState.FREE;
                
                // 벽에 닿았을 때 수비수 표시가 안 없어지는 현상 해결하기 위한 코드
                inPlay.UnCheck_Receiver();
            }
        }
        else if (collision.collider.CompareTag("Floor"))
        {
            // 기본적으로 바운드 시 감소해야 한다.
            // 패스, 바운드패스가 끝나면 멈추게 한다.
            if (state == StateDictionary.BallState.PASS)
            {
                state = StateDictionary.BallState.FREE;
                // 바닥에 닿으면 수비수 표시 취소
                inPlay.UnCheck_Receiver();
            }
            else if (state == StateDictionary.BallState.BOUNDPASS)
            {
                // A bounce pass becomes a plain pass on its first floor touch, so the next floor
                // touch ends it in the PASS branch.
                state = StateDictionary.BallState.PASS;
            }
            else if (state == StateDictionary.BallState.THROW_IN_NORTH
                || state == StateDictionary.BallState.THROW_IN_SOUTH)
            {
                // A throw-in loses all horizontal speed on a floor touch and keeps only a damped
                // vertical bounce, so the ball bounces in place.
                Vector3 throw_velo = rigidbody.velocity;
                throw_velo.x = throw_velo.z = 0f;
                if (velocitySpeed < 15f)
                {
                    throw_velo.y *= 0.7f;
                }
                else if (velocitySpeed >= 15f)
                {
                    throw_velo.y *= 0.3f;
                }
                rigidbody.velocity = throw_velo;
            }
            else
            {
                // Bounces of a ball in any other state use the same 70% / 30% tiers as a shot.
                if (velocitySpeed < 15f)
                {
                    rigidbody.velocity *= 0.7f;
                }
                else if (velocitySpeed >= 15f)
                {
                    rigidbody.velocity *= 0.3f;
                }
            }


            
        }

    }
    

    /// <summary>
    /// Drops the ball where it is: detached, non-kinematic, at rest and FREE, as GameLogic's
    /// quarter break uses it.
    /// </summary>
    public void Set_QuaterEnd()
    {
        rigidbody.isKinematic = false;
        rigidbody.velocity = Vector3.zero;
        transform.parent = null;
        state = StateDictionary.BallState.FREE;
    }

    /// <summary>
    /// Freezes the ball for the end of the game: kinematic, detached, and set down at height 0.12
    /// with its x and z kept.
    /// </summary>
    public void Set_GameFinish()
    {
        rigidbody.isKinematic = true;
        transform.parent = null;
        Vector3 ballPos = transform.position;
        ballPos.y = 0.12f;
        transform.position = ballPos;
    }

    void LateUpdate()
    {
        // Each effect starts only on the frame its state is entered and stops when the state is
        // left. The activeSelf checks keep Play and Stop from being called on every frame.
        if (state == StateDictionary.BallState.PASS || state == StateDictionary.BallState.BOUNDPASS)
        {
            if (!effect_Pass.gameObject.activeSelf)
            {
                effect_Pass.gameObject.SetActive(true);
                effect_Pass.Clear();
                effect_Pass.Play();
            }
        }
        else
        {
            if (effect_Pass.gameObject.activeSelf)
            {
                effect_Pass.Stop();
                effect_Pass.Clear();
                effect_Pass.gameObject.SetActive(false);
            }
        }

        if (state == StateDictionary.BallState.SHOOTING_BALL)
        {
            if (!effect_Shoot.gameObject.activeSelf)
            {
                effect_Shoot.gameObject.SetActive(true);
                effect_Shoot.Clear();
                effect_Shoot.Play();
            }
        }
        else
        {
            if (effect_Shoot.gameObject.activeSelf)
            {
                effect_Shoot.Stop();
                effect_Shoot.Clear();
                effect_Shoot.gameObject.SetActive(false);
            }
        }
    }

    // 골인 시 슛 위치와 골대 위치 정보로 골을 구분한 후 UI 출력
    public void Set_ShootPosInfo(Vector3 shootPos, Vector3 goalPos, PlayerInfo shooter, string specialText) {
        // Distance is measured on the ground plane; the vectors are value copies, so zeroing y
        // leaves the caller's data alone. At 6.75 or less the goal is worth 2 and beyond that 3,
        // e.g. a shot from 7 units out scores 3.
        shootPos.y = goalPos.y = 0;
        float distance = Vector3.Distance(shootPos, goalPos);

        if (distance <= 6.75f) {
            goalScore = 2;
        } else {
            goalScore = 3;
        }

        this.shooter = shooter;
        this.specialText = specialText;
    }

    /// <summary>
    /// Read and then cleared by Proccess_ShootSuccess to choose the second cheer and the special
    /// illustration.
    /// </summary>
    public bool isSpecialShoot = false;
    private int goalScore;
    string specialText = string.Empty;

    // 골인으로 판별 후 UI 출력 처리
    public void Proccess_ShootSuccess() {
        // Without a custom text the label defaults to the score, e.g. "3 Points".
        if (string.IsNullOrEmpty(specialText)) {
            specialText = goalScore.ToString() + " Points";
        }

        // With no shooter the method returns before the reset at the end, so score and text stay
        // as they are.
        if (shooter == null)
        {
            return;
        }

        // Only the user's team reports 2- and 3-point goals to AndroidManager; any other score
        // reports nothing.
        if (shooter.team.isUserTeam)
        {
            if (goalScore == 2)
            {
                AndroidManager.instnace.Shoot2Point_ToAndroid();
            }
            else if (goalScore == 3)
            {
                AndroidManager.instnace.Shoot3Point_ToAndroid();
            }
        }

        if (state == StateDictionary.BallState.SHOOTING_BALL)
        {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_ShottingOk);
        }

        if (isSpecialShoot) {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer2);
            inPlay.root_InGameUI.Show_SpecialIllust(shooter);
        } else {
            Sound_Manager.PlaySound_Effect(SoundClipType.SoundClipType_Cheer1);
        }
        
        inPlay.root_InGameUI.PlayerText_SetShootSuccess(shooter.team, specialText);
        // Because these values are cleared, each goal needs a fresh Set_ShootPosInfo, and
        // Get_ShootScore returns 0 afterwards.
        shooter = null;
        specialText = string.Empty;
        goalScore = 0;
        isSpecialShoot = false;
    }

    public int Get_ShootScore() {
        return goalScore;
    }

    public void GameRestart()
    {
        // Puts the ball back under InPlayManager and resets it to a resting ball driven by gravity
        // at the court centre, in the JUMP_BALL state.
        transform.parent = inPlay.transform;

        state     = StateDictionary.BallState.JUMP_BALL;
        rigidbody.isKinematic = false;
        rigidbody.useGravity  = true;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.velocity = Vector3.zero;
        transform.position = new Vector3(0f, 0.2583311f, 0f);
    }
}
