/*
 * Tests debug overlays, the zone-weight grid, the inventory UI and several small scene behaviours
 * by driving the game through TestGame and Engine. Each test loads a scene or starts a match, then
 * moves time forward with "wait" commands, single Engine.Step calls or RunUntil polls. It then
 * inspects named scene objects and component fields. The debug-view tests share MatchToFirstPass,
 * and the inventory tests share Inventory, which resets static drag state before each scene load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiscTests
{
	/// <summary>
	/// Names of the marker objects the debug views create; the flags-off test checks that none of
	/// these names appears anywhere in the scene.
	/// </summary>
	static readonly string[] debugNames = { "Open Direction Cube", "Debug Destination Ball", "Least Weight Point", "Quad", "Cube" };

	/// <summary>
	/// Transform.Find searches the owner's children by name and yields null when none matches, so a
	/// null result tells a test that this player never created that marker.
	/// </summary>
	static GameObject Marker(Component owner, string name)
	{
		Transform t = owner.transform.Find(name);
		return t != null ? t.gameObject : null;
	}

	/// <summary>A match with every debug flag set as given, run until the first pass is in the air.</summary>
	static InPlayManager MatchToFirstPass(bool flags)
	{
		// Every flag is set before the game is advanced at all, so even the earliest frames of the
		// match run with the chosen setting.
		InPlayManager inPlay = TestGame.StartMatch();
		inPlay.showDebugMode = flags;
		TestGame.Find<ZoneSystem>().showWeight = flags;
		foreach (PlayerInfo p in inPlay.player)
		{
			p.showOpenDiretion = flags;
			p.movingControl.showDestination = flags;
		}
		// A failed wait fails inside the helper, so no caller goes on to assert against a match
		// that never reached a pass within the limit of 10.
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == StateDictionary.BallState.PASS, 10));
		return inPlay;
	}

	// ---------------------------------------------------------------- Debug views

	[Fact]
	public void DebugViews_ShowTheirMarkersWithTheirFlagsOn()
	{
		InPlayManager inPlay = MatchToFirstPass(true);
		PlayerInfo receiver = inPlay.north.passReceiver;
		// Single throws unless exactly one north player has a Least Weight Point child, so this
		// line also checks that the marker exists on one player only.
		PlayerInfo passer = inPlay.north.player.Single(p => Marker(p, "Least Weight Point") != null);
		Assert.NotSame(receiver, passer);
		Assert.True(Marker(passer, "Least Weight Point").activeSelf);
		// The Quad is polled for up to 0.2 rather than checked at once. The next line calls
		// Marker(p, "Quad").activeSelf on every other player, which requires each of them to have
		// a Quad child, hidden.
		Assert.True(TestGame.RunUntil(() => Marker(receiver, "Quad").activeSelf, 0.2f));
		Assert.All(inPlay.player.Where(p => p != receiver), p => Assert.False(Marker(p, "Quad").activeSelf));

		Transform open = Marker(receiver, "Open Direction Cube").transform;
		// The cube must sit at the receiver's position plus openDirection. The 1e-3 tolerance
		// absorbs float error, and polling lets a position set a frame later still pass.
		Assert.True(TestGame.RunUntil(() => Vector3.Distance(open.position, receiver.transform.position + receiver.openDirection) < 1e-3f, 0.2f));
		Transform dest = Marker(receiver, "Debug Destination Ball").transform;
		Assert.True(TestGame.RunUntil(() => Vector3.Distance(dest.position, receiver.movingControl.groundDestination) < 1e-3f, 0.1f));
		Assert.All(inPlay.player, p => Assert.True(Marker(p, "Open Direction Cube").activeSelf));

		// Exact equality: the one scene object named "Cube" must sit precisely at the ball's
		// landing position.
		Assert.Equal(inPlay.ball.landingPosition, Engine.SceneObjects.Single(g => g.name == "Cube").transform.position);
	}

	[Fact]
	public void DebugViews_AreNeverMadeWithTheirFlagsOff()
	{
		MatchToFirstPass(false);
		// The extra 0.3 leaves frames after the pass in which any view could have been made.
		TestGame.Do("wait 0.3");

		Assert.DoesNotContain(Engine.SceneObjects, g => debugNames.Contains(g.name) || g.GetComponent<PotentialFloator>() != null);
		// A grid that was never built may be null; coalescing to an empty array lets Assert.Empty
		// accept either null or an empty grid.
		Assert.Empty(TestGame.Find<ZoneSystem>().weightGrid ?? new GameObject[0]);
	}

	[Fact]
	public void DebugViews_HideWhenTheirFlagsGoOff()
	{
		InPlayManager inPlay = MatchToFirstPass(true);
		ZoneSystem zone = TestGame.Find<ZoneSystem>();
		// Waiting first lets the markers appear, so the test checks that shown markers are hidden
		// rather than markers that never appeared.
		TestGame.Do("wait 0.2");
		inPlay.showDebugMode = zone.showWeight = false;
		foreach (PlayerInfo p in inPlay.player)
		{
			p.showOpenDiretion = false;
			p.movingControl.showDestination = false;
		}
		TestGame.Do("wait 0.5");

		Assert.All(inPlay.player, p => Assert.False(Marker(p, "Open Direction Cube").activeSelf));
		// The destination marker is only refreshed, so only hidden, while its player has somewhere to go.
		PlayerInfo[] moving = inPlay.player.Where(p => p.movingControl.haveDestination && Marker(p, "Debug Destination Ball") != null).ToArray();
		// Without this check, the next Assert.All would pass trivially on an empty set.
		Assert.NotEmpty(moving);
		Assert.All(moving, p => Assert.False(Marker(p, "Debug Destination Ball").activeSelf));
		// Grid markers are expected to be hidden by disabling their renderer rather than
		// deactivating their objects.
		Assert.All(zone.weightGrid, m => Assert.False(m.renderer.enabled));
	}

	[Fact]
	public void ZoneGrid_FloatsToTheWeightOfTheTracedPlayer()
	{
		InPlayManager inPlay = TestGame.StartMatch();
		ZoneSystem zone = TestGame.Find<ZoneSystem>();
		zone.showWeight = true;
		TestGame.Do("wait 0.1");
		// 400 cells form a 20 by 20 grid. The corner checks imply one unit per index: index 0 sits
		// at -10 and index 19 at -10 + 19 = 9 on both axes.
		Assert.Equal(400, zone.weightGrid.Length);
		Assert.Equal(new Vector3(-10, 0, -10), TestGame.Named("[0, 0]").transform.position);
		Assert.Equal(new Vector3(9, 0, 9), TestGame.Named("[19, 19]").transform.position);

		// Nobody holds the ball yet: the grid lies flat.
		Assert.Null(zone.debugPlayer);
		Assert.All(zone.weightGrid, m => Assert.Equal(0f, m.transform.position.y));

		Assert.True(TestGame.RunUntil(() => inPlay.ballOwner != null, 10));
		// The short wait gives the grid a chance to pick up the new ball owner.
		TestGame.Do("wait 0.1");
		Assert.Same(inPlay.ballOwner, zone.debugPlayer);
		AssertGridFloatsFor(zone, inPlay.ballOwner);

		// During a pass the receiver is traced, not the passer.
		Assert.True(TestGame.RunUntil(() => inPlay.ball.state == StateDictionary.BallState.PASS, 10));
		Engine.Step();
		// A single step after the pass starts is enough for the receiver to be traced. The ??
		// takes North's receiver when it has one, otherwise South's.
		Assert.Same(inPlay.north.passReceiver ?? inPlay.south.passReceiver, zone.debugPlayer);
		AssertGridFloatsFor(zone, zone.debugPlayer);
	}

	/// <summary>
	/// Each marker's height must equal GetOpenZoneWeight at its own position for the traced player,
	/// to 4 decimal places. Cell [0, 5] must sit exactly at wallWeight. OrderBy is stable, so on
	/// tied heights lowestPoint must be the first tied marker in weightGrid order.
	/// </summary>
	static void AssertGridFloatsFor(ZoneSystem zone, PlayerInfo traced)
	{
		foreach (GameObject m in zone.weightGrid)
			Assert.Equal(zone.GetOpenZoneWeight(m.transform.position, traced), m.transform.position.y, 4);
		Assert.Equal(ZoneSystem.wallWeight, TestGame.Named("[0, 5]").transform.position.y);
		GameObject lowest = zone.weightGrid.OrderBy(m => m.transform.position.y).First();
		Assert.Same(lowest, zone.lowestPoint);
		Assert.Equal(lowest.transform.position.y, zone.lowestValue);
		Assert.Equal(zone.weightGrid.Max(m => m.transform.position.y), zone.highestValue);
	}

	// ---------------------------------------------------------------- Inventory

	static InvEquipment Inventory()
	{
		// draggedItem is static and outlives a scene load, so an item left in hand by an earlier
		// test is cleared before the inventory scene loads.
		UIItemSlot.draggedItem = null;
		TestGame.Load(Scenes.Inventory);
		TestGame.Do("wait 0.1");
		return TestGame.Find<InvEquipment>();
	}

	static UILabel SlotLabel()
	{
		return TestGame.Named("label_WeaponSlot").GetComponent<UILabel>();
	}

	[Fact]
	public void Inventory_EquipsTheListedItemsAtStartAndShowsTheWeapon()
	{
		InvEquipment equipment = Inventory();

		Assert.Equal("Sword", equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
		Assert.Equal("Armor", equipment.GetItem(InvBaseItem.Slot.Body).baseItem.name);
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Shield));
		// The test expects no EquipItems component to remain in the scene once the starting items
		// are equipped.
		Assert.Null(TestGame.Find<EquipItems>());
		Assert.Equal(equipment.GetItem(InvBaseItem.Slot.Weapon).name, SlotLabel().text);
	}

	[Fact]
	public void EquipItems_AddsEquipmentWhenMissingAndWarnsOfUnknownIDs()
	{
		Inventory();
		GameObject hero = new GameObject("Hero");
		// The hero has no InvEquipment yet. The test expects ID 3 to equip Boots and ID 7 to be
		// reported as unresolvable, with InvEquipment added and EquipItems removed.
		hero.AddComponent<EquipItems>().itemIDs = new int[] { 7, 3 };
		TestGame.Do("wait 0.1");

		Assert.Equal("Boots", hero.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Boots).baseItem.name);
		Assert.Contains("Can't resolve the item ID of 7", TestGame.Said());
		Assert.Null(hero.GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItem_PutsARandomItemIntoItsSlot()
	{
		InvEquipment equipment = Inventory();
		InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
		// Snapshot of each slot's item object, compared by reference after the click.
		var before = slots.ToDictionary(s => s, s => equipment.GetItem(s));

		TestGame.Do("click EquipRandomItem.OnClick");

		// Single demands that exactly one of the four slots holds a different object after the
		// click.
		InvBaseItem.Slot changed = slots.Single(s => equipment.GetItem(s) != before[s]);
		InvGameItem item = equipment.GetItem(changed);
		Assert.Equal(changed, item.baseItem.slot);
		// baseItemID must be the item's index in the database's items list.
		Assert.Equal(TestGame.Find<InvDatabase>().items.IndexOf(item.baseItem), item.baseItemID);
	}

	[Fact]
	public void EquipmentSlot_ClickPicksTheItemUpAndPutsItBack()
	{
		InvEquipment equipment = Inventory();
		InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);

		// The first click lifts the sword into the static dragged item and clears the label. The
		// second click puts the same object back and restores the label.
		TestGame.Do("click UIEquipmentSlot.OnClick");
		TestGame.Do("wait 0.1");
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Same(sword, UIItemSlot.draggedItem);
		Assert.Equal("", SlotLabel().text);

		TestGame.Do("click UIEquipmentSlot.OnClick");
		TestGame.Do("wait 0.1");
		Assert.Same(sword, equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Null(UIItemSlot.draggedItem);
		Assert.Equal(sword.name, SlotLabel().text);
	}

	// ---------------------------------------------------------------- Small behaviours

	[Fact]
	public void FPSCounter_ShowsZeroThenTheFrameRate()
	{
		TestGame.Load(Scenes.Game);
		GUIText fps = TestGame.Named("FPS").GetComponent<GUIText>();
		// Before any rate has been measured the counter reads 0.
		Assert.Equal("FPS 0", fps.text);

		TestGame.Do("wait 3");
		// The exact "FPS 60" assumes the driver's simulated clock runs at 60 frames per second.
		Assert.Equal("FPS 60", fps.text);
	}

	[Fact]
	public void LocalPositionFixer_PutsTheShadowBackOnItsFixedAxes()
	{
		InPlayManager inPlay = TestGame.StartMatch();
		Transform shadow = inPlay.player[0].transform.Find("Shadow");
		// With every fix on, one step resets (0.5, 0.3, -0.2) to (0, 0.01, 0). After xFix is
		// cleared, x keeps 0.5 while y and z are still fixed.
		shadow.localPosition = new Vector3(0.5f, 0.3f, -0.2f);
		Engine.Step();
		Assert.Equal(new Vector3(0, 0.01f, 0), shadow.localPosition);

		shadow.GetComponent<LocalPositionFixer>().xFix = false;
		shadow.localPosition = new Vector3(0.5f, 0.3f, -0.2f);
		Engine.Step();
		Assert.Equal(new Vector3(0.5f, 0.01f, 0), shadow.localPosition);
	}

	[Fact]
	public void LookTarget_TurnsTheSelectedMarkerTowardTheBall()
	{
		InPlayManager inPlay = TestGame.StartMatch();
		Assert.True(TestGame.RunUntil(() => inPlay.player.Any(p => p.curUserInput), 5));
		Transform selected = inPlay.player.Single(p => p.curUserInput).transform.Find("Selected");
		Transform ball = inPlay.ball.transform;
		// The ball is put 2 units up so the two modes differ. With ground on, the marker must face
		// (4, 0, -3); with it off, it must face (4, 2, -3). The 1e-3 tolerance applies to unit
		// vectors.
		ball.position = new Vector3(4, 2, -3);
		Engine.Step();
		Vector3 ground = new Vector3(ball.position.x, 0, ball.position.z);
		Assert.True(Vector3.Distance((ground - selected.position).normalized, selected.forward) < 1e-3f);

		selected.GetComponent<LookTarget>().ground = false;
		Engine.Step();
		Assert.True(Vector3.Distance((ball.position - selected.position).normalized, selected.forward) < 1e-3f);
	}

	[Fact]
	public void SwitchActive_NetClothIsOffDuringSpecialShotsAndKeptDuringTheStandAnimation()
	{
		TestGame.Load(Scenes.Game);
		BasketBall ball = TestGame.Find<BasketBall>();
		GoalHoop north = TestGame.Named("NorthGoal").GetComponent<GoalHoop>();
		InteractiveCloth northNet = north.transform.Find("Net").GetComponent<InteractiveCloth>();
		InteractiveCloth southNet = TestGame.Named("SouthGoal").transform.Find("Net").GetComponent<InteractiveCloth>();

		// A special shot turns off both nets. A stand animation turns off only its own goal's net,
		// which comes back once the animation flag clears.
		ball.isSpecialShoot = true;
		Engine.Step();
		Assert.False(northNet.enabled);
		Assert.False(southNet.enabled);

		ball.isSpecialShoot = false;
		north.isPlayingStandAni = true;
		Engine.Step();
		Assert.False(northNet.enabled);
		Assert.True(southNet.enabled);

		north.isPlayingStandAni = false;
		Engine.Step();
		Assert.True(northNet.enabled);
	}

	[Fact]
	public void BallChecker_IsOnOnlyWhileTheBallIsInside()
	{
		TestGame.Load(Scenes.Game);
		BallChecker checker = TestGame.Named("NorthGoal").transform.Find("TopChecker").GetComponent<BallChecker>();
		Transform ball = TestGame.Find<BasketBall>().transform;
		// Tagged "Player" so the checker sees a non-ball body. The kinematic Rigidbody lets Unity
		// raise trigger events without physics moving the object.
		GameObject other = new GameObject("Other");
		other.tag = "Player";
		other.AddComponent<SphereCollider>().radius = 0.1f;
		other.AddComponent<Rigidbody>().isKinematic = true;

		other.transform.position = checker.transform.position;
		TestGame.Do("wait 0.05");
		// A non-ball body inside must not switch the checker on, and its leaving must not switch
		// it off while the ball is still inside.
		Assert.False(checker.isOn);

		ball.position = checker.transform.position;
		TestGame.Do("wait 0.05");
		Assert.True(checker.isOn);

		other.transform.position = Vector3.zero;
		TestGame.Do("wait 0.05");
		Assert.True(checker.isOn);

		// Moving the ball to a point away from the checker must switch it off again.
		ball.position = new Vector3(0, 3.05f, 10);
		TestGame.Do("wait 0.05");
		Assert.False(checker.isOn);
	}

	// ---------------------------------------------------------------- GlobalDictionary

	[Fact]
	public void GlobalDictionary_IndexAndCharacterTypeMapToEachOther()
	{
		// Each index from 0 to UNKNOWN_FRIEND_INDEX maps to the type whose value is one higher,
		// for example index 0 to type 1, and back again. NONE pairs with UNKNOWN_INDEX, and index
		// 15 also yields NONE.
		for (int i = 0; i <= GlobalDictionary.UNKNOWN_FRIEND_INDEX; i++)
		{
			GlobalDictionary.CharacterType type = GlobalDictionary.GetCharacterType(i);
			Assert.Equal((GlobalDictionary.CharacterType)(i + 1), type);
			Assert.Equal(i, GlobalDictionary.GetIndex(type));
		}
		Assert.Equal(GlobalDictionary.UNKNOWN_INDEX, GlobalDictionary.GetIndex(GlobalDictionary.CharacterType.NONE));
		Assert.Equal(GlobalDictionary.CharacterType.NONE, GlobalDictionary.GetCharacterType(GlobalDictionary.UNKNOWN_INDEX));
		Assert.Equal(GlobalDictionary.CharacterType.NONE, GlobalDictionary.GetCharacterType(15));
	}
}
