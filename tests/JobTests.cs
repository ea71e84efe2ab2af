/*
 * Plays each feature of the game end to end in the Level1 or Menu scene. Play.Load resets shared
 * state and loads the scene. Each test then sets axes or presses keys through Input, advances the
 * game with Engine.Step or Engine.Run, and checks positions, the enabled movement state, UI values
 * and saved progress. Near allows 0.15 unless given a tolerance. The key sequences show the
 * inventory order: after Q opens it, each W moves the selection one slot along NVG, BANANA, the
 * noise maker and the drone, S moves it back, and Mouse0 uses the closed inventory's choice.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job of the game, played in the example's scenes.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Half a second each of walking, sprinting and crouching takes z from 0 to -3, -7.5 and -9, so
    /// the expected speeds are 6, 9 and 3 units per second.
    /// </summary>
    [Fact]
    public void FreeMovementWalksSprintsCrouchesAndTurns()
    {
        PlayerMoveController p = Load();
        Move(0, -1);
        Engine.Run(0.5f);
        Near(-3, p.transform.position.z);
        Assert.True(p.transform.forward.z < -0.9f);

        Input.Hold(KeyCode.LeftShift);
        Engine.Run(0.5f);
        Near(-7.5f, p.transform.position.z);

        // LeftShift is still held, so the crouch speed of 3 per second has to win over sprinting.
        Input.Hold(KeyCode.Mouse1);
        Engine.Run(0.5f);
        Near(-9, p.transform.position.z);
        Assert.True(p.IsCrouched());
    }

    [Fact]
    public void WallHugSlidesAlongRaisesTheEdgeCameraAndEndsOffTheEnd()
    {
        PlayerMoveController p = Load();
        Move(0, 1);
        Engine.Run(1);
        Assert.Equal("PlayerWallHugMovement", State(p));

        // z is kept to show that pushing east while still pushing north slides the player along
        // the wall without moving off it, while x grows past 2 and the hug camera rises to
        // priority 20.
        float z = p.transform.position.z;
        Move(1, 1);
        Engine.Run(0.5f);
        Assert.Equal(z, p.transform.position.z);
        Assert.True(p.transform.position.x > 2);
        Assert.Equal(20, p.wallHug.vCam.Priority);

        // Another half second carries the player past the end of the wall, which ends the hug and
        // drops the camera back to 0.
        Engine.Run(0.5f);
        Assert.Equal("PlayerFreeMovement", State(p));
        Assert.Equal(0, p.wallHug.vCam.Priority);
    }

    [Fact]
    public void CamouflageFadesDrainsAndHidesFromGuards()
    {
        PlayerMoveController p = Load();
        Move(0, 1);
        Engine.Run(1);
        Key(KeyCode.Space);
        Engine.Run(1);
        Assert.True(p.wallHug.IsCamo);
        Near(0.3f, p.wallHug.playerMat.color.a, 0.01f);
        // After about a second of camouflage the alpha is 0.3 and the energy is 0.87, a drain of
        // about 0.13 per second.
        Near(0.87f, p.wallHug.energyBar.fillAmount, 0.01f);

        EnemyController guard = Guard("Guard1");
        // With its agent off, the guard stays exactly where it is put, one unit north of the
        // origin and facing +z.
        guard.movement.navAgent.enabled = false;
        guard.transform.position = new Vector3(0, 0, 1);
        guard.transform.rotation = Quaternion.identity;
        Engine.Run(0.2f);
        Assert.False(guard.IsChasing);

        // Camouflage off: the collider flickers, so the player still in sight enters it again.
        Key(KeyCode.Space);
        Engine.Step();
        Assert.True(guard.IsChasing);

        // Energy recharges in free movement, diagonal walking too.
        Move(-1, -1);
        Engine.Run(1);
        Assert.Equal("PlayerFreeMovement", State(p));
        Assert.Equal(1, p.wallHug.energyBar.fillAmount);
    }

    [Fact]
    public void InventoryPausesScrollsAndShowsTheSelectedGadget()
    {
        Load();
        Key(KeyCode.Q);
        // After 0.3 s the panel's CanvasGroup alpha has reached 1, and timeScale 0 holds the level
        // still while it is open.
        Engine.Run(0.3f);
        Assert.True(LevelManager.Instance.InInventory);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, GagdetInventory.Instance.cg.alpha);

        Key(KeyCode.W, KeyCode.W);
        Assert.Equal("BANANA", Selected);
        Key(KeyCode.S);
        Assert.Equal("NVG", Selected);

        Key(KeyCode.Q);
        Assert.Equal(1, Time.timeScale);
        Assert.False(LevelManager.Instance.InInventory);
    }

    [Fact]
    public void NightVisionIsPutOnWhenTheInventoryClosesAndTogglesOnUse()
    {
        PlayerMoveController p = Load();
        // One W selects NVG, and closing the inventory puts the goggles on before any use.
        Key(KeyCode.Q, KeyCode.W, KeyCode.Q);
        Assert.True(p.nvgObj.activeSelf);

        // Each Mouse0 flips NVG_PPV.weight between 1 and 0.
        Key(KeyCode.Mouse0);
        Assert.Equal(1, p.NVG_PPV.weight);
        Key(KeyCode.Mouse0);
        Assert.Equal(0, p.NVG_PPV.weight);
    }

    [Fact]
    public void BananaPeelTripsAGuardThatSearchesWhereItFellThenGoesBackToItsRound()
    {
        PlayerMoveController p = Load();
        EnemyController guard = Guard("Guard1");
        // Standing at x 7.5 and facing +x (Euler y 90) aims the throw so the patrolling guard
        // trips within two seconds.
        p.transform.position = new Vector3(7.5f, 0, 0);
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
        Key(KeyCode.Q, KeyCode.W, KeyCode.W, KeyCode.Q, KeyCode.Mouse0);

        Engine.Run(2);
        Assert.Equal("TripState", State(guard));
        Vector3 fell = guard.transform.position;
        // Moving the player away keeps the guard from spotting them, so only the banana drives its
        // state.
        p.transform.position = new Vector3(-5, 0, -5);

        Engine.Run(8);
        Assert.Equal("Investigate", State(guard));
        Assert.True(guard.confusedIcon.activeSelf);
        // Within the default 0.15, the guard is searching the very spot where it fell.
        Near(0, Vector3.Distance(fell, guard.transform.position));

        Engine.Run(5);
        Assert.Equal("Patrol", State(guard));
    }

    [Fact]
    public void NoiseMakerDrawsGuardsToItsSound()
    {
        Load();
        EnemyController guard = Guard("Guard1");
        // Three W presses select the noise maker, which both guards react to within 1.6 s.
        Key(KeyCode.Q, KeyCode.W, KeyCode.W, KeyCode.W, KeyCode.Q, KeyCode.Mouse0);
        Engine.Run(1.6f);
        Assert.Equal("Investigate", State(guard));
        Assert.Equal("Investigate", State(Guard("Guard2")));
        // The player is moved away so that neither guard turns to a chase while walking to the
        // sound.
        PlayerMoveController.Instance.transform.position = new Vector3(0, 0, -8);

        Engine.Run(6);
        // Guard1 ends within 0.15 of (0, 0, 2), where the test expects the noise to have sounded.
        Near(0, Vector3.Distance(new Vector3(0, 0, 2), guard.transform.position));
    }

    [Fact]
    public void DroneFliesOnTheAxesDrainsItsBatteryAndTabEndsIt()
    {
        PlayerMoveController p = Load();
        Key(KeyCode.Q, KeyCode.W, KeyCode.W, KeyCode.W, KeyCode.W, KeyCode.Q, KeyCode.Mouse0);
        // Four W presses select the drone, and 1.1 s lets it launch; its camera priority of 50
        // outranks the hug camera's 20.
        Engine.Run(1.1f);
        DroneCam drone = Object.FindObjectsOfType<DroneCam>().Single();
        Assert.Equal(50, drone.vCam.Priority);
        Assert.True(DroneUI.Instance.gameObject.activeSelf);

        float z = drone.transform.position.z;
        Move(0, 1);
        Engine.Run(1);
        // The axes now fly the drone 3 units in a second while the player's z stays 0. The battery
        // has fallen by 0.2 to 0.3 over the roughly 2.1 s since launch.
        Near(z + 3, drone.transform.position.z);
        Assert.Equal(0, p.transform.position.z);
        Assert.InRange(DroneUI.Instance.batteryBar.fillAmount, 0.7f, 0.8f);

        Key(KeyCode.Tab);
        // Assert.False on the drone relies on UnityEngine.Object's bool conversion, which is false
        // once the object is destroyed.
        Assert.False(drone);
        Assert.False(DroneUI.Instance.gameObject.activeSelf);
        Assert.Equal("PlayerFreeMovement", State(p));
    }

    [Fact]
    public void PickupsAddAGadgetHealAndNameWhatWasTaken()
    {
        PlayerMoveController p = Load();
        // If OnHit(null, 6) takes 6 from a full 10, 4 HP are left, so ending at 9 means the
        // pickups healed 5.
        p.healthBar.hb.OnHit(null, 6);
        Move(-1, 0);
        // 1.75 s walking west at 6 per second covers about 10.5 units, across the pickups.
        Engine.Run(1.75f);

        Assert.Equal(9, p.healthBar.hb.healthRef.currentHP);
        Assert.Equal(2, GameObject.Find("BANANASlot").GetComponent<GadgetUI>().gadget.Count);
        Assert.Equal("BANANA", GameObject.Find("BananaPickupText").GetComponent<TMP_Text>().text);
        Assert.Equal("MEALWORM", GameObject.Find("MealwormText").GetComponent<TMP_Text>().text);
        // The mealworm's OnDestroyTrigger spawns a sparkle and adds a noise maker.
        Assert.NotNull(GameObject.Find("Sparkle"));
        Assert.Equal(2, GameObject.Find("NOISESlot").GetComponent<GadgetUI>().gadget.Count);

        // The banana's pickup text is gone 1.5 s later.
        Engine.Run(1.5f);
        Assert.Null(GameObject.Find("BananaPickupText"));
    }

    [Fact]
    public void KeycardsArePickedUpAndPickpocketedFromBehindButNotWhileSprinting()
    {
        PlayerMoveController p = Load();
        EnemyController guard = Guard("Guard1");
        guard.movement.navAgent.isStopped = true;
        // (10, 0, -8) is behind the stopped guard and within reach of its card.
        p.transform.position = new Vector3(10, 0, -8);
        Input.Hold(KeyCode.LeftShift);
        // While the player sprints, the grab prompt does not count, so E takes nothing.
        Engine.Step();
        Key(KeyCode.E);
        Assert.Empty(p.cards);

        Input.Release(KeyCode.LeftShift);
        Engine.Step();
        Assert.True(p.keyGrabber.grabUI.activeSelf);
        Key(KeyCode.E);
        Assert.Equal(new[] { Keycard.RED }, p.cards);
        Assert.Equal(Keycard.NONE, guard.GetComponentInChildren<EnemyKeycard>().SetCard);

        p.transform.position = new Vector3(-12, 0, 0);
        // A single step at (-12, 0, 0) picks up the blue card on contact, with no key pressed.
        Engine.Step();
        Assert.Equal(new[] { Keycard.RED, Keycard.BLUE }, p.cards);
        Assert.True(p.keyUI.red.gameObject.activeSelf && p.keyUI.blue.gameObject.activeSelf);
    }

    [Fact]
    public void GuardsPatrolChaseAndSearchWhereTheyLostThePlayer()
    {
        PlayerMoveController p = Load();
        EnemyController guard = Guard("Guard1");
        Engine.Run(3.4f);
        // From z 6 to -6 in 3.4 s is about 3.5 units per second, NavMeshAgent's default speed, so
        // each interval is one straight leg of the round.
        Near(6, guard.transform.position.z, 0.5f);
        Engine.Run(3.4f);
        Near(-6, guard.transform.position.z, 0.5f);

        // Four units straight ahead of the guard is in its sight within one step.
        p.transform.position = guard.transform.position + guard.transform.forward * 4;
        Engine.Step();
        Assert.True(guard.IsChasing);
        Assert.True(LevelManager.Instance.PlayerSpotted);

        Input.Hold(KeyCode.LeftShift);
        Move(-1, 0);
        // Sprinting west for 1.5 s loses the guard. It then investigates the last place it saw the
        // player, which lies east of where the player has got to.
        Engine.Run(1.5f);
        Assert.Equal("Investigate", State(guard));
        Vector3 lost = guard.investigate.distraction.position;
        Assert.True(p.transform.position.x < lost.x);

        Input.ReleaseAll();
        // The player is moved clear so the guard can walk to the lost spot, search and go back to
        // patrol undisturbed.
        p.transform.position = new Vector3(-6, 0, -10);
        Engine.Run(4);
        Near(0, Vector3.Distance(lost, guard.transform.position));
        Engine.Run(3);
        Assert.Equal("Patrol", State(guard));
    }

    [Fact]
    public void HitsHurtTheBarDropsAtOnceItsTrailCatchesUpAndZeroHpKills()
    {
        PlayerMoveController p = Load();
        EnemyController guard = Guard("Guard1");
        guard.movement.navAgent.isStopped = true;
        // 1.2 units in front of the stopped guard is inside its fist's reach. One hit costs 1 HP:
        // hp1 drops to 0.9 at once, while the trailing hp2 stays full.
        p.transform.position = guard.transform.position + guard.transform.forward * 1.2f;
        Engine.Step();
        Assert.Equal(9, p.healthBar.hb.healthRef.currentHP);
        Assert.Equal(0.9f, p.healthBar.hp1.fillAmount);
        Assert.Equal(1, p.healthBar.hp2.fillAmount);

        p.transform.position = new Vector3(-5, 0, -5);
        // Away from the guard, hp2 catches up to 0.9 within 1.6 s.
        Engine.Run(1.6f);
        Near(0.9f, p.healthBar.hp2.fillAmount, 0.001f);

        // 9 more damage takes HP from 9 to 0 and switches the player to DeathMoveState.
        p.healthBar.hb.OnHit(null, 9);
        Assert.Equal("DeathMoveState", State(p));
    }

    [Fact]
    public void PauseStopsTheLevelAndTheExitWinsRanksSavesAndUnlocks()
    {
        PlayerMoveController p = Load();
        Key(KeyCode.Escape);
        Move(0, -1);
        // While paused, half a second of southward input leaves the player at z 0.
        Engine.Run(0.5f);
        Assert.True(LevelManager.Instance.IsPaused);
        Assert.True(LevelManager.Instance.pausePanel.activeSelf);
        Assert.Equal(0, p.transform.position.z);

        Key(KeyCode.Escape);
        // Unpaused, the southward input is still set and walks the player to the exit within 2 s,
        // about 12 units at 6 per second.
        Engine.Run(2);
        Assert.Equal("WinMoveState", State(p));
        Assert.True(LevelManager.Instance.IsOver);
        // This unspotted run ranks S, the shown time is the saved best, and PlayerPrefs "level"
        // rises to 1, which unlocks Level2Button in the next test.
        Assert.Equal("S", LevelManager.Instance.winRank.text);
        Assert.Equal(LevelManager.FormatTimeString(Scenes.Levels[0].UserBestTime()), LevelManager.Instance.winTime.text);
        Assert.Equal("S", Scenes.Levels[0].BestRank());
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void LevelSelectUnlocksShowsTheBestOnHoverAndLoadsOnClick()
    {
        Load("Menu");
        // With "level" unset, Level2Button is locked, so clicking it loads nothing.
        Program.Run("click Level2Button", TextWriter.Null);
        Assert.True(LevelManager.Instance == null);

        PlayerPrefs.SetInt("level", 1);
        Scenes.Levels[1].TrySetBestTime(42.5f);
        Scenes.Levels[1].TrySetBestRank(LevelData.Rank.A);
        // Reloading the menu makes the buttons read the new prefs. Hovering then shows the saved
        // 42.5 s as 00:42.50, a par of 01:00.00 and rank A.
        Program.Run("load Menu", TextWriter.Null);
        Program.Run("hover Level2Button", TextWriter.Null);
        Assert.Equal("00:42.50", GameObject.Find("Level2ButtonBestTime").GetComponent<TMP_Text>().text);
        Assert.Equal("01:00.00", GameObject.Find("Level2ButtonParTime").GetComponent<TMP_Text>().text);
        Assert.Equal("A", GameObject.Find("Level2ButtonBestRank").GetComponent<TMP_Text>().text);

        Program.Run("click Level2Button", TextWriter.Null);
        Assert.Equal(Scenes.Levels[1], LevelManager.currentLevel);
        Assert.NotNull(GameObject.Find("Player"));
    }

    [Fact]
    public void SceneScriptsOpenTheDoorPlayQuietFootstepsAndOrbit()
    {
        PlayerMoveController p = Load();
        p.transform.position = new Vector3(0, 0, -6);
        // At z -6 the player reaches the door trigger in one step; its Animation plays and the
        // Door object is destroyed.
        Engine.Step();
        Assert.True(GameObject.Find("DoorTrigger").GetComponent<Animation>().isPlaying);
        Assert.Null(GameObject.Find("Door"));

        p.transform.position = new Vector3(10, 0, -8);
        // Step() is called directly to make one footstep near Guard1. Guard1 keeps patrolling, so
        // the step is quiet enough to go unheard.
        p.GetComponent<PlaySFX>().Step();
        Assert.NotNull(GameObject.Find("Footstep"));
        Assert.Equal("Patrol", State(Guard("Guard1")));

        Load("Menu");
        Engine.Run(1);
        Vector3 orbit = GameObject.Find("Orbiter").transform.position;
        Near(3, orbit.magnitude, 0.01f);
        // After 1 s the orbiter sits on a circle of radius 3 and has turned 20 degrees, so z = -3
        // sin 20° ≈ -1.03.
        Near(-3 * (float)System.Math.Sin(20 * Mathf.Deg2Rad), orbit.z, 0.05f);
    }
}
