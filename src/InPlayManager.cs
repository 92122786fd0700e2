/*
 * Sets up and runs a match between two teams. Awake wires the ball, zone system, goals, both teams
 * and every listed player to this manager, and sorts the players into north and south rosters by
 * team and position. Start loads an interstitial ad and places players at their opening spots.
 * GameStart fixes which team the user controls and which goal each side defends, then hands off to
 * gameLogic. Court_Change later swaps ends and scores, and GameFinish picks a winner, shows the ad
 * and stops input, ball and UI. Static fields keep difficulty, quarter count and restart data
 * across scene loads.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class InPlayManager : MonoBehaviour
{
	GoogleMobileAds.Api.InterstitialAd interstitial;

	public static StateDictionary.DifficultMode difficultMode = StateDictionary.DifficultMode.Easy;
	public static int quaterCount = 1;
	
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep; // 화면 타임아웃 비활성화
		
		// Instnace is the static handle other code uses to reach this manager; each Awake
		// overwrites it with the newest instance.
		Instnace = this;
		playState = StateDictionary.PlayState.LOADING;
		
		// A missing reference logs an error and sets playState to ERROR, but Awake does not
		// return, so the wiring below still runs.
		if(north == null) { Debug.LogError("InPlayManager : North team is null."); playState = StateDictionary.PlayState.ERROR; }
		if(south == null) { Debug.LogError("InPlayManager : South team is null.");	playState = StateDictionary.PlayState.ERROR; }
		if(northGoal == null) { Debug.LogError("InPlayManager : North Goal is null.");	playState = StateDictionary.PlayState.ERROR; }
		if(southGoal == null) { Debug.LogError("InPlayManager : South Goal is null.");	playState = StateDictionary.PlayState.ERROR; }
		if(zoneSystem == null) { Debug.LogError("InPlayManager : zoneSystem is null."); playState = StateDictionary.PlayState.ERROR; }
		if(ball == null) { Debug.LogError("InPlayManager : ball is null."); playState = StateDictionary.PlayState.ERROR; }
		if(player == null) { Debug.LogError("InPlayManager : player is null."); playState = StateDictionary.PlayState.ERROR; }
		
		ball.inPlay = this;
		zoneSystem.inPlay = this;
		
		northGoal.inPlay = this;
		northGoal.ball = ball;
		
		southGoal.inPlay = this;
		southGoal.ball = ball;
		
		north.inPlay = this;
		north.team = StateDictionary.TeamID.NORTH_TEAM;
		
		south.inPlay = this;
		south.team = StateDictionary.TeamID.SOUTH_TEAM;
		
		north.enemyTeam = south;
		south.enemyTeam = north;
		
		// The throw-in spots set in the inspector are copied here because Court_SetTeamInfo
		// reassigns northThrowIn and southThrowIn, sometimes swapped, and needs the originals to
		// restore or swap from.
		saveNorthThrowIn = northThrowIn;
		saveSouthThrowIn = southThrowIn;
		
		// count features
		numberOfPlayers = player.Length;
		if(numberOfPlayers < 2) { Debug.LogError("InPlayManager : At least, two players are necessary. current = " + player.Length); playState = StateDictionary.PlayState.ERROR; }
		
		// The first pass counts each team's players so the rosters can be sized exactly, and
		// parents each player under its team's transform; a player whose teamID is neither team is
		// wired but joins no roster.
		for(int i = 0; i < numberOfPlayers; i++)
		{
			player[i].inPlay = this;
			player[i].ball = ball;
			player[i].zoneSystem = zoneSystem;
			
			if(player[i].teamID == StateDictionary.TeamID.NORTH_TEAM)
			{
				player[i].team = north;
				player[i].gameObject.transform.parent = player[i].team.transform;
				numberOfNorthPlayers++;
			}
			
			if(player[i].teamID == StateDictionary.TeamID.SOUTH_TEAM)
			{
				player[i].team = south;
				player[i].gameObject.transform.parent = player[i].team.transform;
				numberOfSouthPlayer++;
			}
		}
		
		north.player = new PlayerInfo[numberOfNorthPlayers];
		south.player = new PlayerInfo[numberOfSouthPlayer];
		
		int northCounter = 0;
		int southCounter = 0;
		
		// The second pass fills the rosters in the order of the player array; each position slot
		// keeps the last player found, so with two GUARDs on one team the later one wins.
		for(int i = 0; i < numberOfPlayers; i++)
		{
			if(player[i].teamID == StateDictionary.TeamID.NORTH_TEAM)
			{
				north.player[northCounter++] = player[i];
				
				switch(player[i].playerPosition)
				{
				case StateDictionary.PlayerPosition.GUARD: north.guard = player[i]; break;
				case StateDictionary.PlayerPosition.FORWARD: north.forward = player[i]; break;
				case StateDictionary.PlayerPosition.CENTER: north.center = player[i]; break;
				default: Debug.LogError("InPlayManager : UNKNWO POSITION : " + player[i].playerPosition + " @ " + player[i]); playState = StateDictionary.PlayState.ERROR; break;
				}
			}
			
			if(player[i].teamID == StateDictionary.TeamID.SOUTH_TEAM)
			{
				south.player[southCounter++] = player[i];
				
				switch(player[i].playerPosition)
				{
				case StateDictionary.PlayerPosition.GUARD: south.guard = player[i]; break;
				case StateDictionary.PlayerPosition.FORWARD: south.forward = player[i]; break;
				case StateDictionary.PlayerPosition.CENTER: south.center = player[i]; break;
				default: Debug.LogError("InPlayManager : UNKNWO POSITION : " + player[i].playerPosition + " @ " + player[i]); playState = StateDictionary.PlayState.ERROR; break;
				}
			}
		}
		
		// This runs only after both rosters and all position slots are filled.
		north.LostBall();
		south.LostBall();
	}
	
	/// <summary>
	/// Clears amIreceiver on every rostered player of both teams.
	/// </summary>
	public void UnCheck_Receiver()
	{
		for(int i = 0; i < north.player.Length; i++)	{ north.player[i].amIreceiver = false; }
		for(int i = 0; i < south.player.Length; i++)	{ south.player[i].amIreceiver = false; }
	}
	
	void Start()
	{
		// The ad is created here rather than in Awake, so OnDestroy and the ad methods below
		// depend on Start having run.
		AdRequest request = new AdRequest.Builder().Build();
		interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-0000000000000000/0000000000");
		interstitial.LoadAd(request);
		
		GameStart_SetPlayerPosition();
	}

	void OnDestroy()
	{
		// A scene left before its first frame never ran Start, so it holds no ad.
		if(interstitial != null)
			interstitial.Destroy();
	}
	
	/// <summary>
	/// The restart flags are cleared before the team and court setup, and gameLogic starts only
	/// after goals and difficulty are assigned.
	/// </summary>
	public void GameStart()
	{
		isReStart = false;
		reStartTeamID = StateDictionary.TeamID.NONE;
		
		GameStart_SetTeamInfo();
		
		gameLogic.GameStart();
	}

	/// <summary>
	/// The static flags survive Application.LoadLevel, so the reloaded "2. Game" scene can read
	/// which team the user had; reStartTeamID takes the current userTeamID.
	/// </summary>
	public void GameReStart()
	{
		isReStart = true;
		reStartTeamID = userTeamID;
		Application.LoadLevel("2. Game");
	}
	/// <summary>
	/// Replaces the ad only when it has not finished loading, destroying the old instance before
	/// building a new request.
	/// </summary>
	public void Load_inter_ad(){//광고로드안됬을때 재로딩
		if(!interstitial.IsLoaded()){ 
			interstitial.Destroy();
			AdRequest request = new AdRequest.Builder().Build();
		interstitial = new GoogleMobileAds.Api.InterstitialAd("ca-app-pub-0000000000000000/0000000000");
		interstitial.LoadAd(request);
		}
	}
	public void View_inter_ad(){
		if(interstitial.IsLoaded()){
			interstitial.Show();
		}
		else{
			Load_inter_ad();
			interstitial.Show();
		}		
	}

	/// <summary>
	/// Scores are compared per hoop, but the winner is whichever team owns the hoop, because hoops
	/// change owner when ends are swapped. On a tie the chosen hoop is the one whose team equals
	/// userTeamID; the two hoops always get opposite teams, so the user's side is counted as the
	/// winner and drawGame is set.
	/// </summary>
	public void GameFinish()
	{
		GoalHoop win = null;
		bool drawGame = false;
		
		View_inter_ad();

		if(northGoal.score > southGoal.score)
		{
			win = northGoal; // North win.
		}
		else if(northGoal.score < southGoal.score)
		{
			win = southGoal; // South win.
		}
		else // draw game
		{
			if(userTeamID == StateDictionary.TeamID.SOUTH_TEAM) // user = south
			{
				if(northGoal.team == StateDictionary.TeamID.SOUTH_TEAM) { win = northGoal; }
				else									{ win = southGoal; }
			}
			else // user = north
			{
				if(northGoal.team == StateDictionary.TeamID.NORTH_TEAM) { win = northGoal; }
				else									{ win = southGoal; }
			}
			
			drawGame = true;
		}
		
		// The team that is not the winner gets GameFinish(true) and the winner gets
		// GameFinish(false).
		if(win.team == StateDictionary.TeamID.NORTH_TEAM)
		{
			south.GameFinish(true);
			north.GameFinish(false);
		}
		else if(win.team == StateDictionary.TeamID.SOUTH_TEAM)
		{
			south.GameFinish(false);
			north.GameFinish(true);
		}
		
		ball.Set_GameFinish();
		
		UI_GameEvent.Instance.enableEvent = false;
		Input_Manager.Instance.GameEnd();
		root_InGameUI.HideUI_WhenResult();
		
		// The first argument is true only when the user lost. On a draw the user is the winning
		// team, so the camera gets (false, true).
		if(userTeamID != win.team)	{ gameViewCamera.Start_ResultMove(true, drawGame); }
		else						{ gameViewCamera.Start_ResultMove(false, drawGame); }
	}
	
	/// <summary>
	/// curUserTeamGoal starts equal to userTeamID, so Court_SetTeamInfo takes the branch where each
	/// team defends its own-named hoop. Difficulty is applied to the team the user does not
	/// control.
	/// </summary>
	public void GameStart_SetTeamInfo()
	{
		curUserTeamGoal = userTeamID;

		if(userTeamID == StateDictionary.TeamID.SOUTH_TEAM)
		{
			userTeam = south;
			difficultTable.Set_Difficult(north, difficultMode);
		}
		else
		{
			userTeam = north;
			difficultTable.Set_Difficult(south, difficultMode);
		}
		
		Court_SetTeamInfo();
		gameViewCamera.Set_Trans();
	}
	
	/// <summary>
	/// Scores live on the hoops, and each hoop changes owner below, so they are swapped to stay
	/// with their teams. For example, north has 10 on northGoal and south has 8: after the swap
	/// northGoal holds 8 and is given to south, and southGoal holds 10 and is given to north.
	/// </summary>
	public void Court_Change()
	{
		if(curUserTeamGoal == StateDictionary.TeamID.NORTH_TEAM)	{ curUserTeamGoal = StateDictionary.TeamID.SOUTH_TEAM; }
		else													{ curUserTeamGoal = StateDictionary.TeamID.NORTH_TEAM; }
		
		int tScore = northGoal.score;
		
		northGoal.score = southGoal.score;
		southGoal.score = tScore;
		
		Court_SetTeamInfo();
	}
	/// <summary>
	/// The four branches reduce to two cases. When curUserTeamGoal equals userTeamID, each team
	/// defends its same-named hoop and the saved throw-in spots are restored. Otherwise hoops and
	/// throw-in spots are swapped. Backboard materials, the deActive objects and the light rotation
	/// depend only on curUserTeamGoal: the light turns 180 degrees about y for SOUTH and resets to
	/// zero otherwise.
	/// </summary>
	private void Court_SetTeamInfo()
	{
		if(curUserTeamGoal == StateDictionary.TeamID.SOUTH_TEAM)
		{
			if(userTeamID == StateDictionary.TeamID.SOUTH_TEAM)
			{
				north.ourGoal = northGoal.transform;
				north.enemyGoal = southGoal.transform;
				
				south.ourGoal = southGoal.transform;
				south.enemyGoal = northGoal.transform;
				
				northGoal.team = StateDictionary.TeamID.NORTH_TEAM;
				southGoal.team = StateDictionary.TeamID.SOUTH_TEAM;

				northThrowIn = saveNorthThrowIn;
				southThrowIn = saveSouthThrowIn;
			}
			else
			{
				north.ourGoal = southGoal.transform;
				north.enemyGoal = northGoal.transform;
				
				south.ourGoal = northGoal.transform;
				south.enemyGoal = southGoal.transform;
				
				northGoal.team = StateDictionary.TeamID.SOUTH_TEAM;
				southGoal.team = StateDictionary.TeamID.NORTH_TEAM;

				northThrowIn = saveSouthThrowIn;
				southThrowIn = saveNorthThrowIn;
			}
			
			backboard_South.material = standTransMat;
			backboard_North.material = standNormalMat;
			
			deActive_South.SetActive(false);
			deActive_North.SetActive(true);
			
			root_Light.transform.localEulerAngles = new Vector3(0, 180f, 0);
		}
		else
		{
			if(userTeamID == StateDictionary.TeamID.NORTH_TEAM)
			{
				north.ourGoal = northGoal.transform;
				north.enemyGoal = southGoal.transform;
				
				south.ourGoal = southGoal.transform;
				south.enemyGoal = northGoal.transform;
				
				northGoal.team = StateDictionary.TeamID.NORTH_TEAM;
				southGoal.team = StateDictionary.TeamID.SOUTH_TEAM;
				
				northThrowIn = saveNorthThrowIn;
				southThrowIn = saveSouthThrowIn;
			}
			else
			{
				north.ourGoal = southGoal.transform;
				north.enemyGoal = northGoal.transform;
				
				south.ourGoal = northGoal.transform;
				south.enemyGoal = southGoal.transform;
				
				northGoal.team = StateDictionary.TeamID.SOUTH_TEAM;
				southGoal.team = StateDictionary.TeamID.NORTH_TEAM;

				northThrowIn = saveSouthThrowIn;
				southThrowIn = saveNorthThrowIn;
			}
			
			backboard_South.material = standNormalMat;
			backboard_North.material = standTransMat;
			
			deActive_South.SetActive(true);
			deActive_North.SetActive(false);
			
			root_Light.transform.localEulerAngles = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Only the user's center receives input. If userTeamID is neither team, no team is marked as
	/// the user's.
	/// </summary>
	public void GameStart_SetUserControll()
	{
		// set User Control
		Team tTeam = null;
		
		if(userTeamID == StateDictionary.TeamID.NORTH_TEAM)			{ tTeam = north; }
		else if(userTeamID == StateDictionary.TeamID.SOUTH_TEAM)	{ tTeam = south; }
		
		if(tTeam != null)
		{
			tTeam.isUserTeam = true;
			tTeam.Change_UserInput(tTeam.center);
		}
	}
	
	/// <summary>
	/// The opening spots are mirrored through the origin, with south at the negated north
	/// positions, and every player faces the center.
	/// </summary>
	public void GameStart_SetPlayerPosition()
	{
		north.center.movingControl.SetPosition(new Vector3(0,0,0.6f));
		north.center.transform.LookAt(Vector3.zero);
		north.guard.movingControl.SetPosition(new Vector3(0,0,4));
		north.guard.transform.LookAt(Vector3.zero);
		north.forward.movingControl.SetPosition(new Vector3(3,0,0));
		north.forward.transform.LookAt(Vector3.zero);
		
		south.center.movingControl.SetPosition(new Vector3(0,0,-0.6f));
		south.center.transform.LookAt(Vector3.zero);
		south.guard.movingControl.SetPosition(new Vector3(0,0,-4));
		south.guard.transform.LookAt(Vector3.zero);
		south.forward.movingControl.SetPosition(new Vector3(-3,0,0));
		south.forward.transform.LookAt(Vector3.zero);
	}
	
	/// <summary>
	/// South players are parked at z = 10 and north players go to fixed spots. The guard faces
	/// (0,0,-15.675) instead of the center.
	/// </summary>
	public void Tutorial_SetPlayerPosition()
	{
		// hide out
		south.center.movingControl.SetPosition(new Vector3(0,0,10));
		south.guard.movingControl.SetPosition(new Vector3(0,0,10));
		south.forward.movingControl.SetPosition(new Vector3(-3,0,10));
		
		// set our
		north.center.movingControl.SetPosition(new Vector3(5.187614f,0,-11.6721f));
		north.center.transform.LookAt(Vector3.zero);
		north.guard.movingControl.SetPosition(new Vector3(0.7604592f,0,-5.18764f));
		north.guard.transform.LookAt(new Vector3(0,0,-15.675f));
		north.forward.movingControl.SetPosition(new Vector3(-0.5460379f,0,-10.53487f));
		north.forward.transform.LookAt(Vector3.zero);
	}
	
	/// <summary>
	/// On Android, Unity reports the back key as Escape, so this also opens the exit popup there.
	/// </summary>
	void Update()
	{
		// APP QUIT
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Show_ExitPopUp();
		}
	}
	
	/// <summary>
	/// NORTH updates the red score; any other team id updates the blue score.
	/// </summary>
	public void Update_Score(StateDictionary.TeamID team, int score)
	{
		if(team == StateDictionary.TeamID.NORTH_TEAM)	{ root_InGameUI.GameInfo_RedScore(score); }
		else											{ root_InGameUI.GameInfo_BlueScore(score); }
	}
	
	/// <summary>
	/// The popup is created only once; while createdExitPopUp still exists, further calls do
	/// nothing. Its localPosition under the UI camera is copied from the template's world position.
	/// </summary>
	public void Show_ExitPopUp()
	{
		if(createdExitPopUp == null)
		{
			createdExitPopUp = Instantiate(root_ExitPopUp.gameObject) as GameObject;
			createdExitPopUp.transform.parent	= UICamera.mainCamera.transform;
			createdExitPopUp.transform.localPosition	= root_ExitPopUp.transform.position;
			createdExitPopUp.transform.localScale	= Vector3.one;
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
	}
	
	/// <summary>
	/// Height is forced to 2 whatever the caller passes. Setting playState to PLAY here also
	/// replaces an ERROR set in Awake.
	/// </summary>
	public void LaunchJumpBall(Vector3 position)
	{
		position.y = 2; // 50센치 기준.
		ball.transform.position = position;
		
		ball.rigidbody.useGravity	= true;
		ball.rigidbody.velocity		= jumpBallLaunchVelocity;
		
		ball.state				= StateDictionary.BallState.JUMP_BALL;
		
		playState = StateDictionary.PlayState.PLAY;
	}
	
	
	//*************************
	// Attribute
	//*************************
	public static InPlayManager Instnace;
	public StateDictionary.PlayState playState;
	
	public ZoneSystem zoneSystem;
	
	public Team north;
	public Team south;

	public GoalHoop northGoal;
	public GoalHoop southGoal;
	
	public PlayerInfo ballOwner;
	
	/// <summary>
	/// These are the current throw-in spots, possibly swapped by Court_SetTeamInfo, while the saved
	/// copies below keep the inspector values.
	/// </summary>
	public Transform northThrowIn;
	public Transform southThrowIn;
	
	private Transform saveNorthThrowIn;
	private Transform saveSouthThrowIn;
	
	//*************************
	// INNER Features
	//*************************
	public PlayerInfo[] player;
	public BasketBall ball;

	public Vector3 jumpBallLaunchVelocity;
	
	public bool showDebugMode;
	public bool enableGameTimer;
	public bool enableThrow = true;
	
	public bool isPlayingSpecialShootAni;
	
	private int numberOfNorthPlayers;
	private int numberOfSouthPlayer;
	private int numberOfPlayers;
	
	public CameraControl gameViewCamera;
	
	//*************************
	// GUI Features
	//*************************
	public GameObject root_ExitPopUp;
	public UI_InGame root_InGameUI;
	
	//*************************
	// Mat Features
	//*************************
	public Material mat_SelectedPlayer;
	
	public GameObject root_Light;
	
	//*************************
	// Rule & Logic
	//*************************
	public GameRule gameRule;
	public GameLogic gameLogic;
	
	//*************************
	// Rule & Logic
	//*************************
	public DifficultTable difficultTable;
	
	public StateDictionary.TeamID userTeamID = StateDictionary.TeamID.NORTH_TEAM;

	public Team userTeam;
	
	// TIMER
	[HideInInspector]
	public int remainedGameTime;
	
	/// <summary>
	/// Being static, these outlive the scene reload that GameReStart triggers.
	/// </summary>
	public static bool isReStart = false;
	public static StateDictionary.TeamID reStartTeamID = StateDictionary.TeamID.NONE;

	public GameObject deActive_North;
	public GameObject deActive_South;
	
	public MeshRenderer backboard_North;
	public MeshRenderer backboard_South;
	
	public Material standTransMat;
	public Material standNormalMat;
	
	/// <summary>
	/// Tracks which end the user's team defends; it starts at userTeamID and flips on each
	/// Court_Change.
	/// </summary>
	public StateDictionary.TeamID curUserTeamGoal;
	
	private GameObject createdExitPopUp;
	
	// App Quit State
	public bool isShowingExitPopUp = false;
	public bool isShowingPausePopUp = false;
}
