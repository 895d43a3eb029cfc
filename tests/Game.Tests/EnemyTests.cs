/*
 * Exercises enemy movement, cover taking, mission end, revive and radio instructions through
 * scripted play sessions. Each test opens a Play in a using block so it is disposed, starts a
 * level with Level, then feeds Run command strings such as wait, move, send, click and set. Run
 * returns a text snapshot that the assertions search for positions, states, statuses and dialogs.
 * Other checks read live objects through GameObject.Find and the game's static instances, and
 * Errors is scanned for the word Exception.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Find returns null for a missing or inactive object, so these helpers throw rather than
    /// return a default when the name is absent.
    /// </summary>
    static Vector3 Pos(string name) { return GameObject.Find(name).transform.position; }
    static EnemyAI AI(string name) { return GameObject.Find(name).GetComponent<EnemyAI>(); }
    /// <summary>
    /// Closeness to a cover is a plain world distance of at most 2.5 units: an enemy 2.4 units off
    /// its cover counts, one at 2.6 does not.
    /// </summary>
    static bool Near(string enemy, string cover) { return Vector3.Distance(Pos(enemy), Pos(cover)) <= 2.5f; }
    /// <summary>
    /// Both vectors are normalized first, so only direction matters, and 0.99 allows roughly 8
    /// degrees between them; if from equals to, the difference normalizes to zero, the dot is 0 and
    /// the check fails.
    /// </summary>
    static bool Faces(Vector3 dir, Vector3 from, Vector3 to) { return Vector3.Dot(dir.normalized, (to - from).normalized) > 0.99f; }

    [Fact]
    public void Job15_EnemyAI()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // Enemy1 starts on the x = -3 line; four seconds later it has walked to z 42.3 and
            // shows its walk state.
            Assert.Contains("Enemy1 at (-3.0, 0.0, 36.0)", p.Run("wait 1.5"));
            Assert.Contains("Enemy1 at (-3.0, 0.0, 42.3) walk", p.Run("wait 4"));
            // After Die the enemy stays where it fell: 2.5 seconds later the snapshot still shows
            // z 42.3, it reports inactive, and the other two enemies remain active.
            string s = p.Run("send Enemy1 Die", "wait 2.5");
            Assert.Contains("Enemy1 at (-3.0, 0.0, 42.3)", s);
            Assert.False(AI("Enemy1").amIActive());
            Assert.True(AI("Enemy2").amIActive() && AI("Enemy3").amIActive());
            // Respawn takes two sends, SetUpRespawn then UpdateRespawn, and puts Enemy1 back at z
            // 40, idle.
            Assert.Contains("Enemy1 at (-3.0, 0.0, 40.0) idle", p.Run("send Enemy1 SetUpRespawn", "send Enemy1 UpdateRespawn"));
            // The last argument is decimal precision, so any yaw that rounds to 180.0 passes.
            Assert.Equal(180, GameObject.Find("Enemy1").transform.eulerAngles.y, 1);
            // Moving the player to z 25 draws the enemies in: within 3 seconds Enemy2 runs at z
            // 35, after 7 more Enemy1 is at z 30 and reloading, and 5 seconds on it has closed to
            // z 27 and cost the player hit points.
            s = p.Run("move 0 0 25", "wait 3");
            Assert.Contains("Enemy2 at (0.0, 0.0, 35.0) run", s);
            s = p.Run("wait 7");
            Assert.Contains("Enemy1 at (0.0, 0.0, 30.0)", s);
            Assert.True(GameObject.Find("Enemy1").GetComponent<EnemyAttack>().reloading);
            Assert.Contains("Enemy1 at (0.0, 0.0, 27.0)", p.Run("wait 5"));
            Assert.True(InputControl.instance.GetComponent<FPSPlayer>().hitPoints < 1000);
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void Job16_CoverPoints()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // The array is taken before play, so the occupied flags read later belong to the same
            // CoverPoint objects the manager hands out.
            CoverPoint[] cp = EnemiesCoverPointsManager.instance.allPoints;
            p.Run("move 0 0 25", "wait 13");
            // The pairing is fixed: Enemy1 takes Cover2, Enemy2 Cover1 and Enemy3 Cover3.
            Assert.True(Near("Enemy1", "Cover2") && Near("Enemy2", "Cover1") && Near("Enemy3", "Cover3"));
            Assert.All(cp, c => Assert.True(c.occupied));
            // Respawning sends Enemy1 running and frees only its point, allPoints[1], while the
            // other two stay held; 12 seconds later it is back at Cover2 and holds that point
            // again.
            Assert.Matches("Enemy1 at .* run", p.Run("send Enemy1 UpdateRespawn", "wait 1"));
            Assert.False(cp[1].occupied);
            Assert.True(cp[0].occupied && cp[2].occupied);
            p.Run("wait 12");
            Assert.True(Near("Enemy1", "Cover2"));
            Assert.True(cp[1].occupied);
        }
    }

    [Fact]
    public void Job17_LookAt()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            LookAtTarget look = GameObject.Find("Cover2").GetComponent<LookAtTarget>();
            // The cover's LookAtTarget starts disabled and is switched on once an enemy is in
            // cover and the player has moved to (20, 0, 20).
            Assert.False(look.enabled);
            p.Run("move 0 0 25", "wait 13", "move 20 0 20", "wait 0.1");
            Transform t = look.transform, sniper = GameObject.Find("SniperCamera").transform;
            Assert.True(look.enabled);
            // The cover object points its back at the player, so its negative forward is checked,
            // while the sniper camera's own forward must face the player.
            Assert.True(Faces(-t.forward, t.position, Pos("Player")));
            Assert.True(Faces(sniper.forward, sniper.position, Pos("Player")));
        }
    }

    [Fact]
    public void Job18_MissionComplete()
    {
        using (Play p = new Play())
        {
            // In ProgressSavedOnClearOnlyRising the second argument of Level is the saved
            // currentLevel; here it is 1, so clearing level 2 raises the saved value to 2.
            p.Level(2, 1);
            // The set commands seed the score before the player walks to z 80; one second later
            // the status is still defaultStatus, no enemy line shows, and the helicopter and
            // running soldier are present.
            string s = p.Run("set GameScores.kills 3", "set GameScores.headshots 1", "move 0 0 80", "wait 1");
            Assert.Contains("status defaultStatus", s);
            Assert.DoesNotContain("Enemy", s);
            Assert.True(GameObject.Find("Heli") && GameObject.Find("RunningSoldier"));
            p.Run("wait 2");
            Assert.True(Vector3.Distance(Pos("RunningSoldier"), Pos("ReachPoint")) <= 3);
            Assert.True(GameObject.Find("SceneCamera").GetComponent<GUILayer>().enabled);
            p.Run("wait 3");
            Assert.True(GameObject.Find("SittingSoldier") && !GameObject.Find("RunningSoldier"));
            Assert.True(GameObject.Find("SceneCamera").GetComponent<SmoothLookAt>().enabled);
            // The status turns Clear while time still runs; only 3 seconds later does timeScale
            // drop to 0 and the ClearDialog appear, with 0% accuracy since no shot was fired.
            s = p.Run("wait 5");
            Assert.Contains("status Clear timeScale 1", s);
            Assert.DoesNotContain("ClearDialog", s);
            s = p.Run("wait 3");
            Assert.Contains("status Clear timeScale 0", s);
            Assert.Contains("ClearDialog\n    Kills \"3\"\n    Headshots \"1\"\n    Accuracy \"0%\"\n    Time \"00:12\"\n    Mission \"02\"", s);
            Assert.Equal(500, GameScores.instance.cash);
            Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void Job19_MissionFailed()
    {
        using (Play p = new Play())
        {
            p.Level(3);
            // ApplyDamage 1095 leaves the player close enough to death that Failed comes within 3
            // seconds, while the FailedDialog waits 3 more; accuracy is hits over fired, so 5 of
            // 10 shows 50%.
            string s = p.Run("set GameScores.fired 10", "set GameScores.hits 5", "set GameScores.kills 10", "set GameScores.headshots 2",
                "send Player ApplyDamage 1095", "move 0 0 25", "wait 3");
            Assert.Contains("status Failed", s);
            Assert.DoesNotContain("FailedDialog", s);
            s = p.Run("wait 3");
            Assert.Contains("FailedDialog\n    Kills \"10\"\n    Headshots \"2\"\n    Accuracy \"50%\"\n    Time \"00:04\"\n    Mission \"03\"", s);
            Assert.Equal(830, GameScores.instance.cash);
        }
    }

    [Fact]
    public void Job20_ReviveByVideo()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // Damage of 1050 brings up the revive offer; opening the video dialog freezes time
            // without changing the status.
            string s = p.Run("send Player ApplyDamage 1050", "click WatchVideoDialog");
            Assert.Contains("status defaultStatus timeScale 0", s);
            Assert.Contains("VideoDialog", s);
            s = p.Run("click WatchVideo");
            Assert.True(VideoAd.instance.watched);
            Assert.Contains("status Resume timeScale 1", s);
            // Watching restores 100 hit points and resumes play; the trailing space keeps a longer
            // number such as 1000 from matching.
            Assert.Contains("player hp 100 ", s);
            Assert.DoesNotContain("VideoDialog", s);
            // A second revive offer, declined with the cross, ends in death, Failed and the
            // FailedDialog.
            s = p.Run("wait 8", "click WatchVideoDialog", "click CrossVideoDialog", "wait 3.2");
            Assert.True(InputControl.instance.GetComponent<FPSPlayer>().dead);
            Assert.Contains("status Failed", s);
            Assert.Contains("FailedDialog", s);
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void Job21_HQRadio()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            Camera sniper = GameObject.Find("SniperCamera").GetComponent<Camera>();
            Animator anim = sniper.GetComponent<Animator>();
            // Queueing both instruction lists shows the first radio line, go_north, with a Skip
            // button, and leaves the sniper camera enabled.
            string s = p.Run("send GHQ UpdateGroundInstructionQueue", "send GHQ UpdateHeliInstructionQueue");
            Assert.Contains("Instruction \"go_north\"", s);
            Assert.Contains("Skip", s);
            Assert.True(sniper.enabled);
            p.Run("wait 27.5");
            Assert.False(anim.GetBool("sniperShow"));
            // The static flag is reset so a second queue run can show the sniper: sniperShow then
            // stays false for 26.5 seconds and is set within the following second.
            GameStartManger.sniperShowEnd = false;
            p.Run("send GHQ UpdateGroundInstructionQueue", "wait 26.5");
            Assert.False(anim.GetBool("sniperShow"));
            p.Run("wait 1");
            Assert.True(anim.GetBool("sniperShow"));
            InputControl.instance.lockControls = true;
            // UnLockControls clears a lock that was set directly on InputControl.
            p.Run("send GHQ UnLockControls");
            Assert.False(InputControl.instance.lockControls);
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void InstructionsQueuePauseAndStop()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            p.Run("send GHQ UpdateGroundInstructionQueue", "send GHQ UpdateHeliInstructionQueue");
            // Three seconds after queueing, enemy_ahead is playing.
            Assert.Contains("Instruction \"enemy_ahead\"", p.Run("wait 3"));
            // Pausing hides the instruction and holds the queue: 5 paused seconds show nothing,
            // and Resume brings back enemy_ahead rather than a later line.
            Assert.DoesNotContain("Instruction", p.Run("click Pause", "wait 5"));
            Assert.Contains("Instruction \"enemy_ahead\"", p.Run("click Resume"));
            // heli_coming follows 3 seconds later, and 3 more seconds leave the queue empty.
            Assert.Contains("Instruction \"heli_coming\"", p.Run("wait 3"));
            Assert.DoesNotContain("Instruction", p.Run("wait 3"));
            p.Run("send GHQ UpdateGroundInstructionQueue");
            // Skip on a fresh ground queue clears it, and nothing appears in the next 4 seconds.
            Assert.DoesNotContain("Instruction", p.Run("click Skip"));
            Assert.DoesNotContain("Instruction", p.Run("wait 4"));
        }
    }

    [Theory]
    [InlineData("move 0 0 25", true)]
    [InlineData("move 0 0 44", true)]
    [InlineData("move 0 0 21", false)]
    public void EnemyWakes(string move, bool woken)
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // Moving to z 25 or z 44 wakes Enemy2 and Enemy3 within 3.5 seconds; stopping at z 21
            // leaves both asleep.
            p.Run(move, "wait 3.5");
            Assert.Equal(woken, AI("Enemy2").amIActive());
            Assert.Equal(woken, AI("Enemy3").amIActive());
        }
    }

    [Fact]
    public void CoverPointWhenAllTaken()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            CoverPoint[] cp = EnemiesCoverPointsManager.instance.allPoints;
            foreach (CoverPoint c in cp) c.occupied = true;
            // Enemy1 alone waits for cover: the others die, and their deaths wake it.
            string s = p.Run("send Enemy2 Die", "send Enemy3 Die", "move 0 0 25", "wait 12");
            Assert.Contains("Enemy1 at (-2.2, 0.0, 34.7) idle", s);
            // With every point held, the manager has no selected point and Enemy1 stands idle
            // short of cover.
            Assert.Null(EnemiesCoverPointsManager.instance.selectedPoint);
            // Freeing allPoints[2] lets the waiting enemy take it: within 8 seconds Enemy1 reaches
            // (7, 0, 25) and the point is occupied again.
            cp[2].occupied = false;
            Assert.Contains("Enemy1 at (7.0, 0.0, 25.0)", p.Run("wait 8"));
            Assert.True(cp[2].occupied);
        }
    }

    [Fact]
    public void CoverPointFreedGoesToOneWaitingEnemy()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            CoverPoint[] cp = EnemiesCoverPointsManager.instance.allPoints;
            foreach (CoverPoint c in cp) c.occupied = true;
            p.Run("move 0 0 25", "wait 12");
            cp[2].occupied = false;
            p.Run("wait 8");
            // Single requires exactly one match, so two enemies heading to the freed point fail
            // the check just as none would.
            Assert.Single(new[] { "Enemy1", "Enemy2", "Enemy3" }, e => Near(e, "Cover3"));
        }
    }

    [Fact]
    public void NoCoverPoints()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // An empty cover list must not stop the advance: Enemy2 still reaches z 35 and no
            // exception is logged.
            EnemiesCoverPointsManager.instance.allPoints = new CoverPoint[0];
            Assert.Contains("Enemy2 at (0.0, 0.0, 35.0)", p.Run("move 0 0 25", "wait 6"));
            Assert.DoesNotContain("Exception", p.Errors);
        }
    }

    [Fact]
    public void RewardRoundsUp()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            GameScores g = GameScores.instance;
            g.fired = 8; g.hits = 1; g.kills = 1;
            // UpdateComplete is called directly: 1 hit in 8 shots shows as 12.5%, keeping the
            // decimal, and cash becomes 507.
            g.UpdateComplete();
            Assert.Equal("12.5%", g.CompleteAccuracyText.text);
            Assert.Equal(507, g.cash);
        }
    }

    [Fact]
    public void DeathWhenLocked()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // With LevelControl locked, death still happens, but after 4 seconds the status is
            // still Resume and no FailedDialog has opened.
            LevelControl.instance.locked = true;
            string s = p.Run("send Player ApplyDamage 5000", "wait 4");
            Assert.True(InputControl.instance.GetComponent<FPSPlayer>().dead);
            Assert.Contains("status Resume", s);
            Assert.DoesNotContain("FailedDialog", s);
        }
    }

    [Fact]
    public void VideoAfterMissionComplete()
    {
        using (Play p = new Play())
        {
            p.Level(1);
            // Taking the video offer after reaching the mission end leaves time running, with
            // status defaultStatus and timeScale 1.
            string s = p.Run("move 0 0 80", "wait 1", "click WatchVideoDialog", "click WatchVideo");
            Assert.Contains("status defaultStatus timeScale 1", s);
        }
    }
}
