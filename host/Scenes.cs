/*
 * Builds the game's scenes in code by creating objects, adding components and wiring fields
 * together. Register hands Engine one builder per scene name and sets the execution order of two
 * game scripts. Obj, Child and Box create objects, and Fill gives each UI field still left null a
 * blank child object. BuildGame creates the court, manager, ball, hoops, AI prefab, players, zone
 * system, camera, UI and sound, and only after all of them exist does it link them into
 * InPlayManager's fields. Some objects start inactive and are switched on by game code.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>Stands in for the Behaviour slot of PlayerAnimationControl.bipedIK (an IK plug-in the game does not ship).</summary>
public class BipedIKPlaceholder : MonoBehaviour {}

/// <summary>
/// The game's scenes, built in code as the editor would have saved them: "1. Logo", "2. Game" and "Inventory".
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These strings are the keys given to Engine.RegisterScene. Program loads Logo first, and the
    /// "scene" command must use the same text, for example "scene 2. Game".
    /// </summary>
    public const string Logo = "1. Logo";
    public const string Game = "2. Game";
    public const string Inventory = "Inventory";

    public static void Register()
    {
        // Only a delegate is registered here; the builder itself is not called.
        Engine.RegisterScene(Logo, BuildLogo);
        Engine.RegisterScene(Game, BuildGame);
        Engine.RegisterScene(Inventory, BuildInventory);

        // Script Execution Order of the project.
        Engine.SetExecutionOrder(typeof(InPlayManager), -100);
        // In Unity's Script Execution Order, lower values run first, so InPlayManager's callbacks
        // come before AISystem's, and both come before scripts left at the default order.
        Engine.SetExecutionOrder(typeof(AISystem), -50);
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A new object under parent (null: the scene root) at a local position.</summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3 localPos = default(Vector3), bool active = true)
    {
        // The object is deactivated before parenting and positioning. A caller that passes active
        // false therefore gets an object that was never active.
        GameObject go = new GameObject(name);
        if (!active) go.SetActive(false);
        if (parent != null) go.transform.parent = parent;
        // The position is set after parenting, so it is relative to the parent. With no parent it
        // is the scene-root position, and the default is the origin.
        go.transform.localPosition = localPos;
        return go;
    }

    /// <summary>A new child object carrying a T.</summary>
    public static T Child<T>(string name, Transform parent, Vector3 localPos = default(Vector3), bool active = true) where T : Component
    {
        // The component is added even when active is false, so inactive children still carry their
        // T.
        return Obj(name, parent, localPos, active).AddComponent<T>();
    }

    /// <summary>
    /// Fill matches these types exactly: a field whose declared type is a subclass or a base of one
    /// of these is not filled.
    /// </summary>
    static readonly Type[] fillTypes =
    {
        typeof(UILabel), typeof(UISprite), typeof(UIButton), typeof(GameObject), typeof(Transform),
        typeof(TweenPosition), typeof(UI_Follow3D), typeof(UIPanel), typeof(Camera),
    };

    /// <summary>
    /// Fills the component's still-null public fields of UI types with blank child objects named after
    /// the field and carrying that component (a GameObject field named sprite_* gets a UISprite).
    /// </summary>
    public static void Fill(Component c)
    {
        // Only public instance fields are considered. Private fields and static fields stay as
        // they are.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (Array.IndexOf(fillTypes, f.FieldType) < 0) continue;
            object cur = f.GetValue(c);
            // A field already assigned in code is kept. This is why BuildUI sets specific fields
            // first and calls Fill last. For UnityEngine.Object values the check uses that type's
            // != operator.
            if (cur is UnityEngine.Object uo ? uo != null : cur != null) continue;

            // Each filled field gets a new child under the component's own object, named exactly
            // as the field.
            GameObject go = Obj(f.Name, c.transform);
            object value;
            if (f.FieldType == typeof(GameObject))
            {
                // A GameObject field named sprite_ something gets a UISprite, so it shows up in
                // the status sprite list. Other GameObject fields get a bare object.
                if (f.Name.StartsWith("sprite_")) go.AddComponent<UISprite>();
                value = go;
            }
            else if (f.FieldType == typeof(Transform)) value = go.transform;
            else value = go.AddComponent(f.FieldType);

            // A newly made UI_Follow3D has its own null UI fields filled before it is assigned.
            if (value is UI_Follow3D uf) Fill(uf);
            f.SetValue(c, value);
        }
    }

    static Material Mat(string name)
    {
        // Materials and clips carry nothing but their name, which is enough for code that looks
        // them up or prints them.
        Material m = new Material();
        m.name = name;
        return m;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    static BoxCollider Box(string name, string tag, Transform parent, Vector3 pos, Vector3 size)
    {
        BoxCollider box = Child<BoxCollider>(name, parent, pos);
        box.size = size;
        // The tag goes on the collider's own child object, so a collider check by tag sees "Floor"
        // or "Wall".
        box.gameObject.tag = tag;
        return box;
    }

    // ---------------------------------------------------------------- 1. Logo

    static void BuildLogo()
    {
        GameObject logo = Obj("UI_Logo");
        logo.AddComponent<UI_Logo>();

        // The logo art starts inactive and is handed to SetActiveAfter, with time 0.5, on the
        // UI_Logo object.
        GameObject art = Obj("LogoArt", logo.transform, Vector3.zero, false);
        art.AddComponent<UISprite>().spriteName = "logo";

        SetActiveAfter after = logo.AddComponent<SetActiveAfter>();
        after.target = art;
        after.time = 0.5f;
    }

    // ---------------------------------------------------------------- Inventory

    static void BuildInventory()
    {
        InvDatabase db = Obj("ItemDatabase").AddComponent<InvDatabase>();
        // The item ids 0 to 3 are the numbers EquipItems refers to: itemIDs {0, 2} name the Sword
        // and the Armor.
        db.items.Add(Item(0, "Sword", InvBaseItem.Slot.Weapon));
        db.items.Add(Item(1, "Shield", InvBaseItem.Slot.Shield));
        db.items.Add(Item(2, "Armor", InvBaseItem.Slot.Body));
        db.items.Add(Item(3, "Boots", InvBaseItem.Slot.Boots));

        GameObject equipmentObj = Obj("Equipment");
        InvEquipment equipment = equipmentObj.AddComponent<InvEquipment>();
        equipmentObj.AddComponent<EquipItems>().itemIDs = new int[] { 0, 2 };

        UIEquipmentSlot slot = Obj("WeaponSlot").AddComponent<UIEquipmentSlot>();
        slot.equipment = equipment;
        slot.slot = InvBaseItem.Slot.Weapon;
        // The weapon slot shares the one InvEquipment instance with EquipItems and the random
        // button, so all three act on the same equipment.
        slot.label = Child<UILabel>("label_WeaponSlot", slot.transform);

        Obj("RandomButton").AddComponent<EquipRandomItem>().equipment = equipment;
    }

    static InvBaseItem Item(int id, string name, InvBaseItem.Slot slot)
    {
        InvBaseItem item = new InvBaseItem();
        // The item's id goes into the id16 field.
        item.id16 = id;
        item.name = name;
        item.slot = slot;
        item.minItemLevel = 1;
        item.maxItemLevel = 10;
        return item;
    }

    // ---------------------------------------------------------------- 2. Game

    static void BuildGame()
    {
        // Court
        GameObject court = Obj("Court");
        // The floor box is 1 thick and centred at y -0.5, so its top face is at y 0, where the
        // players stand.
        Box("Floor", "Floor", court.transform, new Vector3(0, -0.5f, 0), new Vector3(40, 1, 50));
        // Each wall is 1 thick at x ±9, so the inner faces are at x ±8.5. The north and south
        // walls at z ±15.5 have inner faces at z ±15. Each wall is 10 high, spanning y 0 to 10.
        Box("Wall_West", "Wall", court.transform, new Vector3(-9, 5, 0), new Vector3(1, 10, 34));
        Box("Wall_East", "Wall", court.transform, new Vector3(9, 5, 0), new Vector3(1, 10, 34));
        Box("Wall_North", "Wall", court.transform, new Vector3(0, 5, 15.5f), new Vector3(20, 10, 1));
        Box("Wall_South", "Wall", court.transform, new Vector3(0, 5, -15.5f), new Vector3(20, 10, 1));
        // root_Light sits at the scene root and not under Court, and InPlayManager receives it
        // later as root_Light.
        GameObject rootLight = Obj("root_Light");
        Obj("Light", rootLight.transform);
        GameObject deActiveNorth = Obj("deActive_North", court.transform);
        GameObject deActiveSouth = Obj("deActive_South", court.transform);

        // Manager object (the ball lives under it)
        GameObject managerObj = Obj("InPlayManager");
        // The four managers share one object, and the ball is made a child of it below.
        InPlayManager inPlay = managerObj.AddComponent<InPlayManager>();
        GameLogic gameLogic = managerObj.AddComponent<GameLogic>();
        GameRule gameRule = managerObj.AddComponent<GameRule>();
        DifficultTable difficult = managerObj.AddComponent<DifficultTable>();
        gameLogic.inPlay = inPlay;
        gameRule.inPlay = inPlay;
        // The arguments run in this order: speed, shoot, steal, stealInterval, block, userSteal,
        // userStealAngle and userShoot. Easy and hard mirror each other around normal's 1.0; easy,
        // for example, gives 0.8 for the AI's shooting and 1.2 for the user's.
        difficult.easy = Difficulty(0.85f, 0.8f, 0.8f, 0.8f, 0.8f, 1.2f, 1.2f, 1.2f);
        difficult.normal = Difficulty(1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f);
        difficult.hard = Difficulty(1.15f, 1.2f, 1.2f, 1.2f, 1.2f, 0.8f, 0.8f, 0.8f);

        // Ball
        GameObject ballObj = Obj("Ball", managerObj.transform, new Vector3(0, 0.2583311f, 0));
        ballObj.tag = "Ball";
        // With a scale of 0.24 and a collider radius of 0.5, the ball's sphere is 0.12 in world
        // radius.
        ballObj.transform.localScale = new Vector3(0.24f, 0.24f, 0.24f);
        ballObj.AddComponent<SphereCollider>().radius = 0.5f;
        Rigidbody ballBody = ballObj.AddComponent<Rigidbody>();
        ballBody.useGravity = false; // held at centre court until the jump ball launches it
        BasketBall ball = ballObj.AddComponent<BasketBall>();
        // Both effect objects start inactive under the ball.
        ball.effect_Pass = Child<ParticleSystem>("effect_Pass", ballObj.transform, Vector3.zero, false);
        ball.effect_Shoot = Child<ParticleSystem>("effect_Shoot", ballObj.transform, Vector3.zero, false);

        // Hoops
        GoalHoop northGoal = Hoop("NorthGoal", 1, StateDictionary.TeamID.NORTH_TEAM, ball);
        GoalHoop southGoal = Hoop("SouthGoal", -1, StateDictionary.TeamID.SOUTH_TEAM, ball);

        // The throw-in points at z ±14.6 lie just inside the end walls' inner faces at ±15.
        Transform northThrowIn = Obj("northThrowIn", null, new Vector3(0, 0.3f, 14.6f)).transform;
        Transform southThrowIn = Obj("southThrowIn", null, new Vector3(0, 0.3f, -14.6f)).transform;

        // AI system prefab
        AISystem aiPrefab = BuildAISystemPrefab();

        // Players (north faces -z, south +z)
        PlayerInfo[] players =
        {
            Player("North Guard", StateDictionary.TeamID.NORTH_TEAM, StateDictionary.PlayerPosition.GUARD, new Vector3(0, 0, 4), aiPrefab, ballObj.transform),
            Player("North Forward", StateDictionary.TeamID.NORTH_TEAM, StateDictionary.PlayerPosition.FORWARD, new Vector3(3, 0, 0), aiPrefab, ballObj.transform),
            Player("North Center", StateDictionary.TeamID.NORTH_TEAM, StateDictionary.PlayerPosition.CENTER, new Vector3(0, 0, 0.6f), aiPrefab, ballObj.transform),
            Player("South Guard", StateDictionary.TeamID.SOUTH_TEAM, StateDictionary.PlayerPosition.GUARD, new Vector3(0, 0, -4), aiPrefab, ballObj.transform),
            Player("South Forward", StateDictionary.TeamID.SOUTH_TEAM, StateDictionary.PlayerPosition.FORWARD, new Vector3(-3, 0, 0), aiPrefab, ballObj.transform),
            Player("South Center", StateDictionary.TeamID.SOUTH_TEAM, StateDictionary.PlayerPosition.CENTER, new Vector3(0, 0, -0.6f), aiPrefab, ballObj.transform),
        };

        // Teams
        Team north = Obj("North").AddComponent<Team>();
        // The two Team components get no fields here. They are passed on to ZoneSystem and
        // InPlayManager.
        Team south = Obj("South").AddComponent<Team>();

        // Zone system
        GameObject zoneObj = Obj("ZoneSystem");
        ZoneSystem zone = zoneObj.AddComponent<ZoneSystem>();
        zone.north = north;
        zone.south = south;
        zone.ball = ballObj.transform;
        zone.northGoal = northGoal.transform;
        zone.southGoal = southGoal.transform;
        // The corners (-7.5, 0, 14) and (7.5, 0, -14) span a 15 by 28 area inside the walls.
        zone.leftTop = Obj("LeftTop", zoneObj.transform, new Vector3(-7.5f, 0, 14)).transform;
        zone.rightBottom = Obj("RightBottom", zoneObj.transform, new Vector3(7.5f, 0, -14)).transform;

        // Game camera
        GameObject camObj = Obj("GameCamera", null, new Vector3(0, 8, 9));
        // At (0, 8, 9) with pitch 35 and yaw 180, the camera looks down toward -z, which matches
        // northtAngle's starting view.
        camObj.transform.localEulerAngles = new Vector3(35, 180, 0);
        Camera gameCam = camObj.AddComponent<Camera>();
        gameCam.fieldOfView = 45;
        CameraControl camControl = camObj.AddComponent<CameraControl>();
        camControl.ball = ballObj.transform;
        camControl.inPlay = inPlay;
        camControl.distance = -9;
        camControl.southAngle = new Vector3(35, 0, 0);
        camControl.northtAngle = new Vector3(35, 180, 0);
        camObj.AddComponent<FPSCounter>().fpsText = Child<GUIText>("FPS", camObj.transform);

        // UI
        UI_InGame inGame = BuildUI(inPlay, players[0]);

        // Exit popup prefab
        GameObject exitPopUp = new GameObject("ExitPopUp");
        // The popup is made with new GameObject and then MarkPrefab, not with Obj, so it is kept
        // as a prefab and not as a live scene object.
        Engine.MarkPrefab(exitPopUp);
        Child<UILabel>("label_Exit", exitPopUp.transform).text = GlobalDictionary.NOTICE_EXIT;

        // Managers
        GameObject managers = Obj("Managers");
        // virtualPad is the joystick root that BuildUI created, so BuildUI must run before this
        // line.
        managers.AddComponent<Input_Manager>().virtualPad = inGame.root_Joystick;
        managers.AddComponent<AndroidManager>();
        managers.AddComponent<UI_GameEvent>();
        Sound_Manager sound = managers.AddComponent<Sound_Manager>();
        sound.lobbyBGM = Clip("lobbyBGM");
        sound.inGameBGM = Clip("inGameBGM");
        // There is one clip per SoundClipType name, in the enum's declared order: effectClips[i]
        // is named after the enum's i-th member.
        string[] effects = Enum.GetNames(typeof(SoundClipType));
        sound.effectClips = new AudioClip[effects.Length];
        for (int i = 0; i < effects.Length; i++) sound.effectClips[i] = Clip(effects[i]);

        // InPlayManager links
        inPlay.zoneSystem = zone;
        inPlay.north = north;
        inPlay.south = south;
        inPlay.northGoal = northGoal;
        inPlay.southGoal = southGoal;
        inPlay.northThrowIn = northThrowIn;
        inPlay.southThrowIn = southThrowIn;
        inPlay.player = players;
        inPlay.ball = ball;
        inPlay.jumpBallLaunchVelocity = new Vector3(0, 6, 0);
        inPlay.enableGameTimer = true;
        inPlay.gameViewCamera = camControl;
        inPlay.root_ExitPopUp = exitPopUp;
        inPlay.root_InGameUI = inGame;
        inPlay.mat_SelectedPlayer = Mat("mat_SelectedPlayer");
        inPlay.root_Light = rootLight;
        inPlay.gameRule = gameRule;
        inPlay.gameLogic = gameLogic;
        inPlay.difficultTable = difficult;
        inPlay.deActive_North = deActiveNorth;
        inPlay.deActive_South = deActiveSouth;
        // This lookup depends on the child that Hoop names "Backboard". Renaming that child makes
        // Find return null and this line throw.
        inPlay.backboard_North = northGoal.transform.Find("Backboard").GetComponent<MeshRenderer>();
        inPlay.backboard_South = southGoal.transform.Find("Backboard").GetComponent<MeshRenderer>();
        inPlay.standTransMat = Mat("standTransMat");
        inPlay.standNormalMat = Mat("standNormalMat");
    }

    static DifficultTableInfo Difficulty(float speed, float shoot, float steal, float stealInterval, float block,
        float userSteal, float userStealAngle, float userShoot)
    {
        DifficultTableInfo info = new DifficultTableInfo();
        info.speed = speed;
        info.shootSuccess = shoot;
        info.stealSuccess = steal;
        info.stealInterval = stealInterval;
        info.blockProbability = block;
        info.userStealSuccess = userSteal;
        info.userStealAngle = userStealAngle;
        info.userShootSuccess = userShoot;
        return info;
    }

    /// <summary>A hoop; side is +1 for north (z = 12.5), -1 for south. Its position is the ring's centre.</summary>
    static GoalHoop Hoop(string name, int side, StateDictionary.TeamID team, BasketBall ball)
    {
        // The ring's centre is 3.05 up, at z 12.5 for north (side 1) and -12.5 for south (side
        // -1).
        GameObject go = Obj(name, null, new Vector3(0, 3.05f, 12.5f * side));
        GoalHoop hoop = go.AddComponent<GoalHoop>();
        hoop.team = team;

        for (int i = 0; i < 8; i++)
        {
            float a = i * Mathf.PI * 2f / 8f;
            // Eight small spheres lie 45° apart on a circle of radius 0.23. For example, i = 2
            // gives angle π/2 and local position (0, 0, 0.23).
            SphereCollider ring = Child<SphereCollider>("Ring" + i, go.transform, new Vector3(Mathf.Cos(a) * 0.23f, 0, Mathf.Sin(a) * 0.23f));
            ring.radius = 0.02f;
            ring.gameObject.tag = "Goal";
        }

        // Multiplying by side puts the board 0.38 further from centre court than the ring on both
        // ends.
        BoxCollider board = Child<BoxCollider>("Backboard", go.transform, new Vector3(0, 0.3f, 0.38f * side));
        board.size = new Vector3(1.8f, 1.05f, 0.05f);
        board.gameObject.AddComponent<MeshRenderer>();

        // The two trigger spheres of radius 0.15 sit 0.15 above and 0.25 below the ring's centre.
        hoop.topChecker = Checker("TopChecker", go.transform, new Vector3(0, 0.15f, 0));
        hoop.bottomChecker = Checker("BottomChecker", go.transform, new Vector3(0, -0.25f, 0));

        GameObject net = Obj("Net", go.transform, new Vector3(0, -0.2f, 0));
        SwitchActive sw = net.AddComponent<SwitchActive>();
        // SwitchActive receives the net's cloth, the ball and its own hoop.
        sw.inter = net.AddComponent<InteractiveCloth>();
        sw.ball = ball;
        sw.goal = hoop;
        return hoop;
    }

    static BallChecker Checker(string name, Transform parent, Vector3 localPos)
    {
        SphereCollider sphere = Child<SphereCollider>(name, parent, localPos);
        sphere.isTrigger = true;
        sphere.radius = 0.15f;
        return sphere.gameObject.AddComponent<BallChecker>();
    }

    /// <summary>The AISystem prefab: every state on one object, AIStateTemplate first; players start roaming, as from quarter 2 on.</summary>
    static AISystem BuildAISystemPrefab()
    {
        GameObject go = new GameObject("AISystem");
        // All AI states live on this one prefab object. Each player gets this AISystem through
        // PlayerInfo.aiSystemPrefab.
        Engine.MarkPrefab(go);
        AISystem ai = go.AddComponent<AISystem>();
        AIState template = go.AddComponent<AIStateTemplate>();
        AIState roaming = go.AddComponent<AIStateRoaming>();
        AIState manMarking = go.AddComponent<AIStateManMarking>();
        AIState chase = go.AddComponent<AIStateChaseTheBall>();
        AIState dribble = go.AddComponent<AIStateDribble>();
        AIState pass = go.AddComponent<AIStatePass>();
        AIState shoot = go.AddComponent<AIStateShoot>();
        AIState airGrab = go.AddComponent<AIStateTryAirGrab>();
        AIState steal = go.AddComponent<AIStateSteal>();
        AIState damaged = go.AddComponent<AIStateDribbleDamaged>();
        AIState result = go.AddComponent<AIStateReult>();

        // Each children array lists other state components on the same object. Steal and result
        // get empty arrays rather than null.
        template.children = new[] { airGrab, chase, manMarking, roaming };
        roaming.children = new[] { airGrab, chase, manMarking };
        manMarking.children = new[] { steal, airGrab, chase, roaming };
        chase.children = new[] { airGrab, manMarking, roaming };
        dribble.children = new[] { shoot, pass };
        pass.children = new[] { chase, manMarking, roaming };
        shoot.children = new[] { chase, manMarking, roaming };
        airGrab.children = new[] { chase, manMarking, roaming };
        damaged.children = new[] { chase, manMarking, roaming };
        steal.children = new AIState[0];
        result.children = new AIState[0];

        // Roaming is the starting state.
        ai.initialState = roaming;
        return ai;
    }

    static PlayerInfo Player(string name, StateDictionary.TeamID team, StateDictionary.PlayerPosition position,
        Vector3 pos, AISystem aiPrefab, Transform ball)
    {
        GameObject go = Obj(name, null, pos);
        go.tag = "Player";
        // Every player turns to face centre court, so north players face -z and south players face
        // +z.
        go.transform.LookAt(Vector3.zero);

        CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
        capsule.radius = 0.3f;
        capsule.height = 1.9f;
        // A height of 1.9 centred at 0.95 makes the capsule span from the floor, y 0, up to 1.9.
        capsule.center = new Vector3(0, 0.95f, 0);

        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        agent.radius = 0.35f;
        go.AddComponent<PlayerMovingControl>();

        // The head, hands and ball bone are empty child transforms at fixed local offsets that
        // stand in for animated bones.
        Transform head = Obj("HeadBone", go.transform, new Vector3(0, 1.8f, 0)).transform;
        GameObject leftHand = Obj("LeftHand", go.transform, new Vector3(-0.25f, 1.1f, 0.3f));
        GameObject rightHand = Obj("RightHand", go.transform, new Vector3(0.25f, 1.1f, 0.3f));
        Transform ballBone = Obj("BallBone", go.transform, new Vector3(0, 1.3f, 0.4f)).transform;

        // The selection marker starts inactive, turns toward the ball, and is given to the input
        // controller as selectedSprite.
        GameObject selected = Obj("Selected", go.transform, new Vector3(0, 0.02f, 0), false);
        LookTarget look = selected.AddComponent<LookTarget>();
        look.target = ball;
        look.ground = true;

        GameObject shadow = Obj("Shadow", go.transform, new Vector3(0, 0.01f, 0));
        LocalPositionFixer fixer = shadow.AddComponent<LocalPositionFixer>();
        // The fixer's values equal the shadow's own local position (0, 0.01, 0).
        fixer.x = 0; fixer.y = 0.01f; fixer.z = 0;

        PlayerInfo info = go.AddComponent<PlayerInfo>();
        info.teamID = team;
        info.playerPosition = position;
        info.aiSystemPrefab = aiPrefab;
        info.headBone = head;
        info.leftHand = leftHand;
        info.rightHand = rightHand;

        PlayerAnimationControl anim = go.AddComponent<PlayerAnimationControl>();
        anim.player = info;
        anim.ballAnimationBone = ballBone;
        // BipedIKPlaceholder fills the bipedIK slot.
        anim.bipedIK = go.AddComponent<BipedIKPlaceholder>();
        info.animationControl = anim;

        Player_InputController input = go.AddComponent<Player_InputController>();
        input.player = info;
        input.selectedSprite = selected;
        // The input controller starts disabled, so FindActive and "click" skip it until game code
        // enables it.
        input.enabled = false;
        info.inputController = input;
        return info;
    }

    // ---------------------------------------------------------------- UI of "2. Game"

    static UI_InGame BuildUI(InPlayManager inPlay, PlayerInfo northGuard)
    {
        // The UI root sits at y -100, away from the court. Its orthographic camera has size 1,
        // giving a view 2 units high.
        GameObject uiRoot = Obj("UIRoot", null, new Vector3(0, -100, 0));
        Camera uiCam = uiRoot.AddComponent<Camera>();
        uiCam.orthographic = true;
        uiCam.orthographicSize = 1;
        uiRoot.AddComponent<UICamera>();
        // UICamera.mainCamera is static, so it points at this camera for as long as the scene
        // lasts.
        UICamera.mainCamera = uiCam;
        Transform ui = uiRoot.transform;

        // Lobby, team select, tutorial
        UI_Lobby lobby = Child<UI_Lobby>("UI_Lobby", ui);
        // Only the lobby starts active; team select and tutorial are switched on through its root_
        // fields.
        UI_TeamSelect teamSelect = Child<UI_TeamSelect>("UI_TeamSelect", ui, Vector3.zero, false);
        UI_Tutorial tutorial = Child<UI_Tutorial>("UI_Tutorial", ui, Vector3.zero, false);

        lobby.root_TeamSelect = teamSelect.gameObject;
        lobby.root_Tutorial = tutorial.gameObject;
        lobby.button_Sound = Child<UIButton>("button_Sound", lobby.transform);
        lobby.button_Language = Child<UIButton>("button_Language", lobby.transform);

        teamSelect.root_Lobby = lobby.gameObject;
        // Fill comes after the explicit assignments, so it only adds blanks for the fields still
        // left null.
        Fill(teamSelect);

        tutorial.root_Lobby = lobby.gameObject;
        tutorial.guard = northGuard;
        tutorial.ball = Obj("TutorialBall", tutorial.transform);
        tutorial.ball.transform.localScale = new Vector3(0.24f, 0.24f, 0.24f);
        tutorial.label = Child<UILabel>("label_Tutorial", tutorial.transform);
        Fill(tutorial);

        // In-game screen
        UI_InGame inGame = Child<UI_InGame>("UI_InGame", ui, Vector3.zero, false);
        Transform ig = inGame.transform;
        inGame.uiCam = uiCam;
        inGame.root_Pause = Obj("root_Pause", ig, Vector3.zero, false);
        inGame.root_Result = Obj("root_Result", ig, Vector3.zero, false);
        inGame.sprite_Win = Child<UISprite>("sprite_Win", inGame.root_Result.transform);
        inGame.sprite_Lose = Child<UISprite>("sprite_Lose", inGame.root_Result.transform);
        inGame.sprite_Draw = Child<UISprite>("sprite_Draw", inGame.root_Result.transform);

        // The pad (virtual joystick) with its buttons
        UI_JoyStick pad = Child<UI_JoyStick>("UI_JoyStick", ig);
        inGame.root_Joystick = pad.gameObject;
        pad.rootPanel = pad.gameObject.AddComponent<UIPanel>();
        pad.uiCam = uiCam;
        // Viewport (0.15, 0.25) of the 1280x720 screen: touch (192, 180) is the pad's centre.
        pad.centerPos = Obj("centerPos", pad.transform, new Vector3(-0.7f * 16f / 9f, -0.5f, 1)).transform;
        pad.handle = Obj("handle", pad.centerPos).transform;
        pad.root_Dice = Obj("root_Dice", pad.transform, Vector3.zero, false);
        inGame.sprite_A = Child<UIButton>("sprite_A", pad.transform);
        inGame.sprite_B = Child<UIButton>("sprite_B", pad.transform);
        inGame.sprite_C = Child<UIButton>("sprite_C", pad.transform);
        inGame.dice_Defense = Obj("dice_Defense", pad.transform, Vector3.zero, false);
        inGame.dice_Offense = Obj("dice_Offense", pad.transform, Vector3.zero, false);

        // Names over players
        inGame.root_PlayerText = Obj("root_PlayerText", ig);
        Transform pt = inGame.root_PlayerText.transform;
        // The arguments are the object name, the parent, whether the object starts active, the
        // label text, and whether the label starts active.
        inGame.uf_Guard = Follow("uf_Guard", pt, false, "Guard", true);
        inGame.uf_Center = Follow("uf_Center", pt, false, "Center", true);
        inGame.uf_Foward = Follow("uf_Foward", pt, false, "Forward", true);
        inGame.uf_A = Follow("uf_A", pt, false, "A", true);
        inGame.uf_B = Follow("uf_B", pt, false, "B", true);
        inGame.uf_SpecialShoot = Follow("uf_SpecialShoot", pt, true, "", false);
        inGame.uf_RedShootSuccess = Follow("uf_RedShootSuccess", pt, true, "", false);
        inGame.uf_BlueShootSuccess = Follow("uf_BlueShootSuccess", pt, true, "", false);
        inGame.label_ShootTiming = Child<UILabel>("label_ShootTiming", ig, Vector3.zero, false);

        // Quarter texts, alarms, arrow, special cut-in
        inGame.startArray = new UISprite[4];
        // There are four sprites per array, one per quarter, named sprite_Start1 to sprite_Start4
        // and sprite_End1 to sprite_End4, all inactive.
        inGame.endArray = new UISprite[4];
        for (int i = 0; i < 4; i++)
        {
            inGame.startArray[i] = Child<UISprite>("sprite_Start" + (i + 1), ig, Vector3.zero, false);
            inGame.endArray[i] = Child<UISprite>("sprite_End" + (i + 1), ig, Vector3.zero, false);
        }
        inGame.alaram_OverOffenseTime = Obj("alaram_OverOffenseTime", ig, Vector3.zero, false);
        inGame.alaram_HalfCourtViolation = Obj("alaram_HalfCourtViolation", ig, Vector3.zero, false);
        inGame.arrowToPlayer = Obj("arrowToPlayer", ig, Vector3.zero, false);
        inGame.arrowToPlayer.AddComponent<UISprite>().spriteName = "arrow";

        inGame.root_Special = Obj("root_Special", ig, Vector3.zero, false);
        Transform sp = inGame.root_Special.transform;
        inGame.sprite_Fantastic = Child<TweenPosition>("sprite_Fantastic", sp);
        inGame.sprite_Awesome = Child<TweenPosition>("sprite_Awesome", sp);
        inGame.sprite_Fantastic.enabled = false;
        inGame.sprite_Awesome.enabled = false;
        inGame.illustArray = new UISprite[6];
        // The order is south players first, then north. Spaces are removed for the names, so
        // "South Guard" becomes "illust_SouthGuard".
        string[] illust = { "South Guard", "South Forward", "South Center", "North Guard", "North Forward", "North Center" };
        for (int i = 0; i < 6; i++)
        {
            inGame.illustArray[i] = Child<UISprite>("illust_" + illust[i].Replace(" ", ""), sp, Vector3.zero, false);
            inGame.illustArray[i].spriteName = "illust_" + illust[i].Replace(" ", "");
        }

        // Score board and shot clocks: the labels and sprites left are blank children named after the fields.
        Fill(inGame);
        return inGame;
    }

    static UI_Follow3D Follow(string name, Transform parent, bool active, string text, bool labelActive)
    {
        UI_Follow3D uf = Child<UI_Follow3D>(name, parent, Vector3.zero, active);
        // Substring(3) drops the "uf_" prefix, so "uf_Guard" gets a child "label_Guard". This
        // relies on every name passed in having that prefix.
        uf.label = Child<UILabel>("label_" + name.Substring(3), uf.transform, Vector3.zero, labelActive);
        uf.label.text = text;
        return uf;
    }
}
