/*
 * Checks the rules the job tests depend on, covering saved records, scoring, health and hits,
 * guard decisions and routes, gadgets and player movement. Most tests load Level1 through
 * Play.Load and drive it with Input and the Engine. The LevelData and time-format tests run
 * without a scene.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void LevelDataKeepsOnlyTheBestTimeAndRank()
    {
        // No scene is loaded here, so the prefs are cleared by hand; -1 and ??? mark a level that
        // has no record yet.
        PlayerPrefs.DeleteAll();
        LevelData level = ScriptableObject.CreateInstance<LevelData>();
        level.sceneName = "Test";
        Assert.Equal(-1, level.UserBestTime());
        Assert.Equal("???", level.BestRank());

        // A time is kept only when it is below the stored one: 50 stays over 60, and 40 replaces
        // it. Ranks likewise keep B over C and take S over B.
        level.TrySetBestTime(50);
        level.TrySetBestTime(60);
        Assert.Equal(50, level.UserBestTime());
        level.TrySetBestTime(40);
        Assert.Equal(40, level.UserBestTime());

        level.TrySetBestRank(LevelData.Rank.B);
        level.TrySetBestRank(LevelData.Rank.C);
        Assert.Equal("B", level.BestRank());
        level.TrySetBestRank(LevelData.Rank.S);
        Assert.Equal("S", level.BestRank());
    }

    [Theory]
    [InlineData(30, 60, true, "A")]
    [InlineData(1, 30, false, "B")]
    [InlineData(0.5f, 1.5f, false, "C")]
    public void RankFollowsTheParTimesAndWhetherAGuardGaveChase(float aTime, float bTime, bool spotted, string rank)
    {
        // Walking south for 3 s reaches the exit. The rows expect A for a spotted run inside the
        // 30 s A time, B for a run slower than the 1 s A time but inside 30 s, and C for a run
        // slower than the 1.5 s B time.
        Load();
        LevelData level = ScriptableObject.CreateInstance<LevelData>();
        level.sceneName = "Test";
        level.ATimeInSeconds = aTime;
        level.BTimeInSeconds = bTime;
        // Load sets currentLevel to Levels[0], so it is swapped afterwards to send the win records
        // to this throwaway level.
        LevelManager.currentLevel = level;
        LevelManager.Instance.PlayerSpotted = spotted;
        Move(0, -1);
        Engine.Run(3);
        Assert.Equal(rank, LevelManager.Instance.winRank.text);
        Assert.Equal(rank, level.BestRank());
    }

    [Fact]
    public void TimesShowMinutesSecondsAndHundredths()
    {
        // 75.5 s is 1 minute and 15.5 seconds, shown with two digits each and hundredths.
        Assert.Equal("01:15.50", LevelManager.FormatTimeString(75.5f));
    }

    [Fact]
    public void HealthIsCappedAtMaxAndDeathFiresOnce()
    {
        PlayerMoveController p = Load();
        HealthScript health = p.healthBar.hb.healthRef;
        int deaths = 0;
        health.onDieEvent.AddListener(() => deaths++);
        // 10 − 3 = 7; healing 5 would give 12, but HP stops at 10.
        health.TakeDamage(3);
        health.Heal(5);
        Assert.Equal(10, health.currentHP);

        // Damage of 12 and then 1 takes HP to -2 and then -3, so there is no floor at zero, and
        // the die event fires only on the first drop.
        health.TakeDamage(12);
        health.TakeDamage(1);
        Assert.Equal(-3, health.currentHP);
        Assert.Equal(1, deaths);
        Assert.Equal("DeathMoveState", State(p));
    }

    [Theory]
    [InlineData(HitBox.OnHitBehaviour.Disable)]
    [InlineData(HitBox.OnHitBehaviour.Destroy)]
    [InlineData(HitBox.OnHitBehaviour.SetActive)]
    public void HitBoxThatHitsOnceHurtsNoMoreOnTheNextTouch(HitBox.OnHitBehaviour onHit)
    {
        PlayerMoveController p = Load();
        EnemyController guard = Guard("Guard1");
        guard.movement.navAgent.isStopped = true;
        HitBox fist = guard.GetComponentInChildren<HitBox>();
        // Each hit behaviour is tried with destroyObj pointed at the fist itself, so Destroy
        // removes the fist.
        fist.onHit = onHit;
        fist.destroyObj = fist.gameObject;
        Vector3 inReach = guard.transform.position + guard.transform.forward * 1.2f;

        // The player touches, leaves, then comes back for 1.2 s. A single point of damage (10 → 9)
        // shows the fist never hits twice.
        p.transform.position = inReach;
        Engine.Step();
        p.transform.position = new Vector3(-5, 0, -5);
        Engine.Step();
        p.transform.position = inReach;
        Engine.Run(1.2f);
        Assert.Equal(9, p.healthBar.hb.healthRef.currentHP);
    }

    [Fact]
    public void InvestigateKeepsTheHigherPriorityAndOnlyLeaveChaseEndsAChase()
    {
        Load();
        EnemyController guard = Guard("Guard1");
        Vector3 first = new Vector3(1, 0, 1), second = new Vector3(5, 0, 5);
        // Priority 5 then 1: the lower-priority distraction does not replace the first one.
        guard.investigate.Detect(new Distraction(5, Distraction.DistractionType.SOUND, first));
        Assert.Equal("Investigate", State(guard));
        guard.investigate.Detect(new Distraction(1, Distraction.DistractionType.SOUND, second));
        Assert.Equal(first, guard.investigate.distraction.position);

        guard.SetMoveType(guard.chase);
        // A SOUND distraction, even at priority 9, leaves a chase running; only the INFO call with
        // true as its second argument switches the guard to Investigate.
        guard.investigate.Detect(new Distraction(9, Distraction.DistractionType.SOUND, second));
        Assert.True(guard.IsChasing);
        guard.investigate.Detect(new Distraction(9, Distraction.DistractionType.INFO, second), true);
        Assert.Equal("Investigate", State(guard));
    }

    [Fact]
    public void PatrolStartsAtTheNearestPointAndPatrolObjectRoundsTheCrateCorners()
    {
        Load();
        EnemyController walker = Guard("Guard1");
        walker.transform.position = new Vector3(10, 0, 5);
        walker.SetMoveType(walker.normalRoutine);
        // From (10, 0, 5), z is still above 4.5 after half a second, so the guard has not turned
        // back toward a farther point of its round.
        Engine.Run(0.5f);
        Assert.True(walker.transform.position.z > 4.5f);

        EnemyController circler = Guard("Guard2");
        // c = 1 + √0.5 ≈ 1.707, so the corners sit 1.707 along x and z from (-10, 10), e.g.
        // (-11.71, 0, 8.29). 250 steps give the circler time to pass within 0.1 of all four.
        float c = 1 + (float)System.Math.Sqrt(0.5);
        Vector3[] corners = { new Vector3(-10 - c, 0, 10 - c), new Vector3(-10 + c, 0, 10 - c), new Vector3(-10 + c, 0, 10 + c), new Vector3(-10 - c, 0, 10 + c) };
        float[] closest = { 99, 99, 99, 99 };
        for (int i = 0; i < 250; i++)
        {
            Engine.Step();
            for (int k = 0; k < 4; k++) closest[k] = Mathf.Min(closest[k], Vector3.Distance(corners[k], circler.transform.position));
        }
        Assert.All(closest, d => Assert.True(d < 0.1f));
    }

    [Fact]
    public void UsedUpGadgetsLeaveTheListAndScrollingSkipsTheirSlots()
    {
        Load();
        // Throwing the only banana empties its slot, so the selection moves on to NOISE. S from
        // there skips the empty slot back to NVG.
        Key(KeyCode.Q, KeyCode.W, KeyCode.W, KeyCode.Q, KeyCode.Mouse0);
        Assert.Equal("NOISE", Selected);

        Key(KeyCode.Q, KeyCode.S);
        Assert.Equal("NVG", Selected);
    }

    [Fact]
    public void WallHugEntryDirectionDecidesWhichInputLeaves()
    {
        PlayerMoveController p = Load();
        // Starting at z 8 and walking south enters the hug from the north, and the hug camera's
        // follow offset z is 5.
        p.transform.position = new Vector3(0, 0, 8);
        Move(0, -1);
        Engine.Run(0.5f);
        Assert.Equal("PlayerWallHugMovement", State(p));
        Assert.Equal(5, p.wallHug.vCam.GetCinemachineComponent<Cinemachine.CinemachineTransposer>().m_FollowOffset.z);

        // Pushing east with no push toward the wall ends the hug within one step.
        Move(1, 0);
        Engine.Step();
        Assert.Equal("PlayerFreeMovement", State(p));
    }

    [Fact]
    public void CamouflageRunsOutParksBelowZeroAndMustRechargeFirst()
    {
        PlayerMoveController p = Load();
        Move(0, 1);
        Engine.Run(1);
        Key(KeyCode.Space);
        // At about 0.13 energy per second (1 − 0.87 after a second in the job test), a full bar
        // lasts about 7.7 s, so 8.1 s runs it out.
        Engine.Run(8.1f);
        Assert.False(p.wallHug.IsCamo);

        Key(KeyCode.Space);
        // Space pressed straight after running out does nothing, yet it works one second later:
        // the energy ends below zero and must climb back first.
        Assert.False(p.wallHug.IsCamo);
        Engine.Run(1);
        Key(KeyCode.Space);
        Assert.True(p.wallHug.IsCamo);
    }

    [Fact]
    public void CrouchStaysDownUnderALowObstacle()
    {
        PlayerMoveController p = Load();
        Input.Hold(KeyCode.Mouse1);
        Move(-1, 0);
        // Crouched at 3 per second, 1.34 s west covers about 4 units, under the low obstacle, and
        // releasing Mouse1 there leaves the player crouched.
        Engine.Run(1.34f);
        Move(0, 0);
        Input.Release(KeyCode.Mouse1);
        Engine.Step();
        Assert.True(p.IsCrouched());

        Move(-1, 0);
        // 0.8 s more west, about 2.4 units, clears the obstacle, so pressing Mouse1 then stands
        // the player up.
        Engine.Run(0.8f);
        Key(KeyCode.Mouse1);
        Assert.False(p.IsCrouched());
    }

    [Fact]
    public void CardGrabberKeepsTheCardsStillInReachWhenOneGuardLeaves()
    {
        PlayerMoveController p = Load();
        EnemyController first = Guard("Guard1"), second = Guard("Guard2");
        first.movement.navAgent.isStopped = second.movement.navAgent.isStopped = true;
        second.GetComponentInChildren<EnemyKeycard>().SetKeyCard(Keycard.GREEN);
        // Guard2 is put half a unit beside Guard1 with the same facing and a GREEN card, so both
        // cards are in reach from (10, 0, -8).
        second.transform.position = first.transform.position + new Vector3(0.5f, 0, 0);
        second.transform.rotation = first.transform.rotation;
        p.transform.position = new Vector3(10, 0, -8);
        Engine.Step();
        Assert.Equal(2, p.keyGrabber.toTake.Count);

        // Moving Guard2 5 units away drops only its card from the list, so E then takes just
        // Guard1's RED.
        second.transform.position += new Vector3(0, 0, 5);
        Engine.Step();
        Key(KeyCode.E);
        Assert.Equal(new[] { Keycard.RED }, p.cards);
    }
}
