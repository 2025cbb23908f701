/*
 * Drives the game through a text command host that prints what the screen shows into a string
 * buffer, then checks that text along with live scene objects. xUnit makes a new class instance
 * for each test, so each test gets its own Host for the player "Alice". Parallel runs are turned
 * off, and the helpers search the whole scene through static lookups. Run clears the buffer, feeds
 * its commands in order and returns only what they printed. The last tests call parsing, material
 * and configuration code directly.
 */
using System;
using System.IO;
using System.Linq;
using Play;
using Survival.Management;
using Survival.Player;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What a player does, played through play/'s scene from the program's start, with a fresh scene
/// each; then the rules that the play rests on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects the host's printed output; Run empties it before each batch.
    /// </summary>
    readonly StringWriter m_Screen = new StringWriter();
    readonly Host m_Host;

    /// <summary>
    /// The host exists before any test body runs, so Local can be read with no command issued, as
    /// ConfigSetsViewTurnAndFrameRate does.
    /// </summary>
    public GameTests() { m_Host = new Host("Alice", m_Screen); }

    string Run(params string[] _commands)
    {
        // Clearing the builder keeps the same writer the host was given, so output from earlier
        // batches never reaches a later result.
        m_Screen.GetStringBuilder().Clear();
        // A "show" reflects only the state left by the commands before it in the same call.
        foreach (string _command in _commands) m_Host.Run(_command);
        return m_Screen.ToString();
    }

    /// <summary>
    /// FirstOrDefault yields null when nothing passes the test, which
    /// LeaveRemovesThePlayerAndLeavesTheRoom relies on through Local.
    /// </summary>
    static T Find<T>(Func<T, bool> _test) where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(_test); }
    static PlayerBase Local { get { return Find<PlayerBase>(_p => _p.View.isMine); } }
    static PlayerVitals Vitals { get { return Local.GetComponent<PlayerVitals>(); } }
    /// <summary>
    /// Reads the item held by the InventoryUI slot with that index; null means the slot is empty.
    /// </summary>
    static Item Slot(int _id) { return Find<InventoryUI>(_ui => true).Slots[_id].item; }
    /// <summary>
    /// Positions count as equal within 0.01 units, and the actual vector becomes the failure
    /// message.
    /// </summary>
    static void Near(Vector3 _expected, Vector3 _actual) { Assert.True(Vector3.Distance(_expected, _actual) < 0.01f, _actual.ToString()); }
    /// <summary>
    /// Returns the first player whose View is not isMine; tests join at most one, Bob.
    /// </summary>
    static PlayerBase Remote { get { return Find<PlayerBase>(_p => !_p.View.isMine); } }

    // Turns to the helmet, 2 units to the right, and walks 1 unit towards it.
    const string FaceHelmet = "hold 1 Mouse X=30", WalkOne = "hold 30 Vertical=1";

    [Fact]
    public void JoinAnnouncesThePlayerAndFadesIn()
    {
        string _screen = Run("wait 2", "show");
        Assert.Contains("  [INFO]: Alice has joined the game!", _screen);
        Assert.DoesNotContain("overlay", _screen);
        // GetPlayer must hand back the very same instance for the local player's ID.
        Assert.Same(Local, GameManager.GetPlayer(Local.PlayerID));
    }

    [Fact]
    public void ConfigSetsViewTurnAndFrameRate()
    {
        Assert.Equal(90f, Local.GetComponent<PlayerMovement>().MainCamera.fieldOfView);
        string _screen = Run("hold 1 Mouse X=10", "wait 2", "show");
        // Mouse X of 10 held for one frame is expected to give a yaw of 30 degrees; the 3 is the
        // decimal precision.
        Assert.Equal(30f, Local.transform.eulerAngles.y, 3);
        // 16.7 ms is 1000 divided by the 60 fps lock.
        Assert.Contains("label: 16.7 ms (60 fps)", _screen);
        Assert.Contains("label: FPS Locked: 60", _screen);
    }

    [Fact]
    public void MoveLookAndJump()
    {
        Run("hold 60 Vertical=1");
        // Sixty frames of forward walk end 2 units along z; sixty more with Sprint add 3, ending
        // at 5.
        Assert.Equal(2f, Local.transform.position.z, 3);
        Run("hold 60 Vertical=1, Sprint", "hold 1 Mouse Y=30");
        Assert.Equal(5f, Local.transform.position.z, 3);
        // eulerAngles reports pitch in 0 to 360, so 295 stands for 65 degrees upward.
        Assert.Equal(295f, Local.GetComponent<PlayerMovement>().MainCamera.transform.eulerAngles.x, 2);
        Run("hold 1 Jump", "wait 0.2");
        Assert.True(Local.transform.position.y > 0.3f);
        // With Cancel's pause menu open, walking and turning are expected to change nothing,
        // leaving z at 5 and yaw at 0.
        Run("wait 1", "hold 1 Cancel", "hold 60 Vertical=1, Mouse X=10");
        Near(new Vector3(0f, 0f, 5f), Local.transform.position);
        Assert.Equal(0f, Local.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void PickUpOnlyWithinOneUnit()
    {
        // From the start the helmet is out of reach and slot 0 stays empty; after a one-unit walk
        // it is picked up and its model hidden.
        Run(FaceHelmet, "hold 2 Interact");
        Assert.Null(Slot(0));
        Run(WalkOne, "hold 2 Interact");
        Assert.Equal("Helmet", Slot(0).name);
        Assert.False(Slot(0).Model.activeSelf);
        // Once all 36 inventory entries are filled, AddItem returns false.
        for (int i = 0; i < 36; i++) Local.Inventory.InventoryItems[i] = Slot(0);
        Assert.False(Local.Inventory.AddItem(Slot(0)));
    }

    [Fact]
    public void InventoryScreenShowsTheItemsDescription()
    {
        // Interact at the start picks up the apple, then Inventory opens the menu.
        Assert.Contains("open menus: InventoryMenu", Run("hold 2 Interact", "hold 1 Inventory", "show"));
        string _screen = Run("click Slot0", "show");
        Assert.Contains("slot 0 (INVENTORY): Apple", _screen);
        Assert.Contains("description box: Apple | Fills the stomach. [UseItem] [DropItem] [Exit]", _screen);
        Assert.DoesNotContain("description box", Run("click Exit", "show"));
        // Clicking the same slot twice and then Exit also leaves no description box.
        Assert.DoesNotContain("description box", Run("click Slot0", "click Slot0", "click Exit", "show"));
    }

    [Fact]
    public void UseEatsOrEquipsAndArmourLowersDamage()
    {
        // Eating the apple from 50 raises hunger to 75 and empties its slot.
        Vitals.currentHunger = 50f;
        Run("hold 2 Interact", "click Slot0", "click UseItem");
        Assert.Equal(75f, Vitals.currentHunger, 1);
        Assert.Null(Slot(0));
        Run(FaceHelmet, WalkOne, "hold 2 Interact", "click Slot0", "click UseItem", "join Bob", "rpc Bob ApplyDamage 10");
        Assert.Equal("Helmet", Slot(27).name);
        // The equipped helmet sits in slot 27, and Bob's 10 damage leaves 92 health, so the armour
        // cuts that hit to 8.
        Assert.Equal(92f, Vitals.currentHealth, 3);
    }

    [Fact]
    public void DropReturnsTheItemAndRemoveEmptiesTheSlot()
    {
        Run("hold 2 Interact");
        GameObject _apple = Slot(0).Model;
        Run("click Slot0", "click DropItem", "wait 2");
        Assert.True(_apple.activeSelf);
        // The dropped apple's model is active again one unit ahead of the player, at z 1.
        Near(new Vector3(0f, 0f, 1f), _apple.transform.position);
        Assert.Null(Slot(0));
        // Remove clears the inventory entry while the apple model stays active.
        Run("hold 2 Interact", "wait 0.1", "click Slot0/Remove");
        Assert.Null(Local.Inventory.InventoryItems[0]);
        Assert.True(_apple.activeSelf);
    }

    [Fact]
    public void DragMovesRefusesArmourSlotsAndDropsOffThePanels()
    {
        // Turning left brings the rock within reach; dragging moves it from slot 0 to slot 5.
        Run("hold 1 Mouse X=-30", WalkOne, "hold 2 Interact", "drag Slot0 Slot5");
        Assert.Equal("Rock", Slot(5).name);
        Run("drag Slot5 Slot27");
        // Slot 27 refuses the rock, which stays in slot 5 with its icon still a raycast target.
        Assert.Null(Slot(27));
        Assert.Equal("Rock", Slot(5).name);
        Assert.True(Find<InventoryUI>(_ui => true).Slots[5].icon.raycastTarget);
        GameObject _rock = Slot(5).Model;
        // A drag released at pointer (780, 20), off the panels, drops the item back into the
        // world.
        Run("pointer 780 20", "drag Slot5");
        Assert.Null(Slot(5));
        Assert.True(_rock.activeSelf);
    }

    [Fact]
    public void HungerDrainsAndDeathRespawns()
    {
        // Ten seconds drain the hunger bar to 0.95 while health stays full.
        Assert.Contains("health bar 1.00, hunger bar 0.95", Run("wait 10", "show"));
        // K kills the local player, which disables movement and the collider.
        Run("hold 1 K");
        Assert.False(Local.GetComponent<PlayerMovement>().enabled);
        Assert.False(Local.GetComponent<Collider>().enabled);
        // After 3.1 seconds the player has respawned with full hunger and movement; one more short
        // wait puts it at the origin.
        Run("wait 3.1");
        Assert.Equal(100f, Vitals.currentHunger, 1);
        Assert.True(Local.GetComponent<PlayerMovement>().enabled);
        Run("wait 0.1");
        Near(Vector3.zero, Local.transform.position);
        // With hunger at zero, two seconds cost one point of health.
        Vitals.currentHunger = 0f;
        Run("wait 2");
        Assert.Equal(99f, Vitals.currentHealth, 1);
        Run("join Bob", "hold 30 K");
        // Holding K never kills Bob; the later one-unit walk ending at z 1 shows the local player
        // respawned at the origin first.
        Assert.False(Remote.GetComponent<PlayerVitals>().IsDead);
        Run("wait 2.6", WalkOne);
        Near(new Vector3(0f, 0f, 1f), Local.transform.position);
    }

    [Fact]
    public void ShootingAnotherPlayerCostsItsOwnerTheDamage()
    {
        Run("join Bob", "move Bob 0 0 3", "wait 1", "hold 1 LeftClick");
        // Bob, 3 units ahead, loses 10 health from one shot; after a 30 degree turn the second
        // shot misses.
        Assert.Equal(90f, Remote.GetComponent<PlayerVitals>().currentHealth);
        Run("hold 1 Mouse X=30", "hold 1 LeftClick");
        Assert.Equal(90f, Remote.GetComponent<PlayerVitals>().currentHealth);
    }

    [Fact]
    public void ChatSendsToEveryClientAndHides()
    {
        Run("hold 2 Return");
        // Return opens chat and frees the cursor.
        Assert.Contains("cursor free", Run("show"));
        string _screen = Run("type hello", "hold 1 Return", "show");
        Assert.Contains("  [Alice]: hello", _screen);
        Assert.Contains("chat panel shown", _screen);
        // The message shows under the sender's name, the panel hides after five seconds, and
        // Return focuses the box again.
        Assert.Contains("chat panel hidden", Run("wait 5", "show"));
        Assert.Contains("chat box focused", Run("hold 1 Return", "show"));
        Assert.Equal(2, Find<UIManager>(_m => true).GetChatPanel().transform.childCount);
    }

    [Fact]
    public void PauseAndSettingsMenus()
    {
        Assert.Contains("open menus: PauseMenu", Run("hold 1 Cancel", "show"));
        string _screen = Run("click Video", "show");
        Assert.Contains("open menus: VideoSettings", _screen);
        Assert.Contains("cursor free", _screen);
        Run("click MaxFPSSlider 30");
        // Setting the slider to 30 sets the target frame rate, which the label later shows as 33.3
        // ms, 1000 divided by 30.
        Assert.Equal(30, Application.targetFrameRate);
        _screen = Run("hold 1 Cancel", "wait 3", "show");
        // Carriage returns are removed so that "open menus:" followed directly by a newline means
        // no menu is open on either line-ending style.
        Assert.Contains("open menus: \n", _screen.Replace("\r", ""));
        Assert.Contains("cursor locked", _screen);
        Assert.Contains("label: 33.3 ms (30 fps)", _screen);
    }

    [Fact]
    public void LeaveRemovesThePlayerAndLeavesTheRoom()
    {
        Run("hold 1 Cancel", "click Leave");
        // Leaving removes the local player, so Local is null and the room is left.
        Assert.Null(Local);
        Assert.False(PhotonNetwork.inRoom);
    }

    [Fact]
    public void OtherPlayersAreRemoteCopiesThatGlide()
    {
        Run("join Bob", "move Bob 5 0 5", "hold 1 LeftClick");
        // After one frame the remote copy is only partway to (5, 0, 5); two seconds later it has
        // arrived.
        Assert.InRange(Remote.transform.position.x, 0.1f, 4f);
        Run("wait 2");
        Near(new Vector3(5f, 0f, 5f), Remote.transform.position);
        Assert.Equal(LayerMask.NameToLayer("RemotePlayer"), Remote.gameObject.layer);
        // Remote copies sit on the RemotePlayer layer with shooting disabled.
        Assert.False(Remote.GetComponent<PlayerShoot>().enabled);
    }

    [Fact]
    public void WheelMotionFollowsTheSpinWithinAQuarter()
    {
        Material _material = Find<ExampleWheelController>(_w => true).motionVectorRenderer.material;
        int _motion = Shader.PropertyToID("_MotionAmount");
        Run("hold 120 UpArrow");
        // The motion amount stops at 0.25 while up arrow spins the wheel past 50, and at -0.25
        // once down arrow reverses it.
        Assert.Equal(0.25f, _material.GetFloat(_motion));
        Assert.True(Find<ExampleWheelController>(_w => true).GetComponent<Rigidbody>().angularVelocity.magnitude > 50f);
        Run("hold 240 DownArrow");
        Assert.Equal(-0.25f, _material.GetFloat(_motion));
    }

    [Fact]
    public void MaterialFactoryCachesPerShaderUntilDisposed()
    {
        var _factory = new MaterialFactory();
        Material _bloom = _factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", _bloom.name);
        Assert.Same(_bloom, _factory.Get("Hidden/Post FX/Bloom"));
        // An unknown shader name throws ArgumentException.
        Assert.Throws<ArgumentException>(() => _factory.Get("Hidden/None"));
        _factory.Dispose();
        // Unity's overloaded == reports the destroyed material as null although the reference is
        // still held; Get then builds a new one.
        Assert.True(_bloom == null);
        Assert.NotSame(_bloom, _factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void LoadConfigSkipsTheHeaderAndBlankLinesAndRefusesUrls()
    {
        var _configs = LoadConfig.ParseConfigurations("FieldOfView=1\nSensitivity=2\n\n\r\nLockFrameRate=3");
        // The first line is dropped whatever it holds, and empty and "\r"-only lines are skipped.
        Assert.Equal(new[] { "Sensitivity", "LockFrameRate" }, _configs.Select(_c => _c.varName));
        Assert.Empty(LoadConfig.ParseConfigurations(null));
        // Here the header is dropped and "note", having no "=", yields nothing, leaving only
        // FieldOfView with value "1".
        Assert.Equal("1", LoadConfig.ParseConfigurations("[Config]\r\nFieldOfView=1\r\nnote\r\n").Single().value);
        string _path = Application.streamingAssetsPath;
        // A jar: streaming path makes ParseFile return null; the path is then put back for later
        // tests.
        Application.streamingAssetsPath = "jar:file:///game.apk!/assets";
        Assert.Null(LoadConfig.ParseFile("config.txt"));
        Application.streamingAssetsPath = _path;
    }

    [Fact]
    public void SetConfigTakesWholeNumbersOnly()
    {
        // The value is parsed as a whole number even when the name matches nothing.
        Assert.Throws<FormatException>(() => Local.GetComponent<PlayerConfiguration>().SetConfig("Unknown", "fast"));
    }

    [Fact]
    public void SetUsernameChangesNothingForAnUnknownId()
    {
        // CmdSetUsername is non-public, so it is reached by reflection; with the unknown ID 12345
        // the name stays Alice and no player is registered.
        typeof(PlayerSetup).GetMethod("CmdSetUsername", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(Local.GetComponent<PlayerSetup>(), new object[] { 12345u, "Mallory" });
        Assert.Equal("Alice", Local.DisplayName);
        Assert.Null(GameManager.GetPlayer(12345u));
    }
}
