using UnityEngine;

public class StateDictionary {
	
	public enum BallState
	{
		NONE,
		JUMP_BALL,
		SHOOTING_BALL,
		BELONG_TO_NORTH,
		BELONG_TO_SOUTH,
		FREE,
		PASS,
		BOUNDPASS,
		OUT_OF_PLAY,
		THROW_IN_NORTH,
		THROW_IN_SOUTH,
	}
	
	public enum ControlState
	{
		NONE,
		USER_CONTROL,
		AI_CONTROL,
	}
	
	public enum TeamActionState 
	{
		NONE,
		IDLE,
		JUMP_BALL,
		OFFENSE,
		DEFENSE,
		RACE,
	}
	
	public enum TeamOffenseState
	{
		NONE,
	}
	
	public enum TeamDefenseState
	{
		NONE,
	}
	
	public enum PersonalActionState
	{
		// command
		NONE,
		BALL_KEEPING,
		DRIBBLE,
		LOOKING_FOR_PASS_RECEIVER,
		SHOOT,
		MANMARKING,
		PASS,
	}
	
	public enum PlayerPosition
	{
		/// <summary>
		/// NONE is 100 so GUARD, FORWARD and CENTER keep the values 0, 1 and 2.
		/// </summary>
		NONE = 100,
		
		GUARD = 0,
		FORWARD,
		CENTER,
	}
	
	public enum MovingState
	{
		NONE = 0,
		TO_THE_BALL,
		TO_OPEN_SPACE,
		TO_ENEMY_GOAL,
		TO_OUR_GOAL,
		TO_TEAM_MATE,
		TO_RECEIVING_BALL,
	}
	
	public enum DetectingState
	{
		NONE= 0,
		DETECTED,
		PRE_LOST,
		LOST,
	}
	
	public enum PassWayState
	{
		NONE = 0,
		BOUND_PASS,
		DIRECT_PASS,
		ARIRANG_PASS,
	}
	
	public enum TeamID
	{
		NONE = 0,
		NORTH_TEAM,
		SOUTH_TEAM,
	}
	
	// play state
	public enum PlayState
	{
		NONE = 0,
		ERROR,
		/// <summary>
		/// Play scene loaded while the host app is still loading.
		/// </summary>
		LOADING, // playscene loaded but android not.
		READY, // playscene and android all loaded
		JUMP_BALL,
		PLAY,
		PAUSED,
		GAMEOVER,
	}
	
	public enum DifficultMode
	{
		NONE = 0,
		Easy,
		Normal,
		Hard,
	}

	public enum BallGrabState
	{
		NONE = 0,
		LIFT_UP,
		DIRECT_RECEIVE,
		AIR_CATCH,
	}
	
	
	/// <summary>
	/// Keys for AISystem.aistateDic; a state with no entry there cannot be switched to.
	/// </summary>
	public enum AIState
	{
		// AI STATE LIST//
		AISTATE_NONE = 0,
		
		AISTATE_BACKCOURT,
		AISTATE_BLOCK,
		AISTATE_CHASETHEBALL, // 공을 향해 움직인다.
		AISTATE_DRIBBLE,
		AISTATE_DRIBBLEDAMAGED, // 공격자가 약한 타격을 입었을 때
		AISTATE_GRABTHEBALL, // 패스 받을 준비를 해. 현 선수의 제 1의 우선순위.
		AISTATE_MANMARKING, // 우리편과 같은 지역담당 선수를 마킹한다.
		AISTATE_PASS,
		AISTATE_ROAMING, // 자유롭게 배회해.
		AISTATE_SHOOT,
		AISTATE_STEAL,
		AISTATE_TRYAIRGRAB,
		// application state
		AISTATE_QUATEREND,
		AISTATE_QUATERSTART,
		AISTATE_RECEIVE,
		AISTATE_RESULT,

	}
	
	
	public enum PlayerAnimationState
	{
		None = 0,
		
		// motion state
		Idle,
		Run,
		Jump,
		Jump_Rebound,
		Steal,
		
		// dribble state
		Dribble_RunCheck,
		Dribble_Run,
		Dribble_Idle,
		Dribble_Damaged,
		
		// bal state
		LiftUpBall,
		Receive,
		
		// guard state
		Marking,
		Marking_Sway,
		
		// offense state
		Pass,
		Throw,
		// shoot state
		Shoot,
		Shoot_Fake,
		Shoot_DoubleClutch,
		Shoot_Fadeway,
		Shoot_Hook,
		Shoot_ForwardDunk,
		Shoot_ForwardDunkLong,
		Shoot_CenterTwoHandDunk,
		Shoot_CenterOneHandDunk,
		Shoot_CenterDunkLong,

		// game application 
		ReultWin_Center,
		ReultWin_Forward,
		ReultWin_Guard,
		
		ReultLost_Center,
		ReultLost_Forward,
		ReultLost_Guard,
	}
	
}
