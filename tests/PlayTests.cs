/*
 * End-to-end tests that drive a Game host with the lines a player would give it (tap, wait, down,
 * drag, up, key) and then check what the host shows through Shown and the live scene through
 * Engine.Objects and the game's singletons. Each test opens its own Game in a using block, and
 * most start a round with Round. PlayTests holds the shared helpers, which PlayRuleTests reuses
 * through thin wrappers. Tests stage hits, enemies and bosses by taking objects straight from the
 * pools with Put. Then they either wait fixed steps or poll in small steps until a state appears.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

/// <summary>
/// A round (steering, camera and score, stage, waves, shots, planes, bosses, hits, fuel, pause, game over, reset):
/// one short test each, played from the start (example/) as a player types it.
/// </summary>
public class PlayTests
{
    // Main Play, then the Upgrade screen's Play: the round runs from 0.7 s after the tap.
    internal static readonly string[] Round = { "tap MainPlay", "wait 2.5", "tap UpgradePlay", "wait 1" };

    internal static void Play(Game game, params string[] lines)
    {
        // Do runs the lines in order and returns text; anything other than the empty string fails
        // here, and the assertion message shows that text.
        Assert.Equal("", game.Do(lines));
    }

    internal static float Num(Game game, string name)
    {
        // Parses the first space-separated word of a shown value in the invariant culture, so "63
        // M" gives 63 whatever the machine's locale; a name for which Shown gives null throws at
        // Split.
        return float.Parse(game.Shown(name).Split(' ')[0], CultureInfo.InvariantCulture);
    }

    internal static Vector3 PlayerPos => Submarine.Instance.transform.position;

    internal static float CameraY => Camera.main.transform.position.y;

    /// <summary>A finger put down on the touch panel over the world point (x, y).</summary>
    internal static string TouchAt(float x, float y)
    {
        // Goes through the main camera, so the same world point gives other screen coordinates
        // once the camera has climbed; the format keeps at most three decimals with a point as
        // separator.
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f));
        return string.Format(CultureInfo.InvariantCulture, "down TouchPanel {0:0.###} {1:0.###}", s.x, s.y);
    }

    /// <summary>An object of the named pool placed at (x, y), as the spawners place them.</summary>
    internal static GameObject Put(string pool, float x, float y)
    {
        // A pool with no free object fails the test here instead of handing back nothing.
        Assert.True(ObjectPoolManager.TryGetNextObject(pool, new Vector3(x, y, 0f), Quaternion.identity, out GameObject go));
        return go;
    }

    internal static int Count<T>() where T : Component
    {
        // Only objects active in the hierarchy count, so pooled objects that are switched off, and
        // children of inactive parents, are left out.
        return Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null);
    }

    internal static float HpBar(GameObject enemy)
    {
        // The true argument lets GetComponentInChildren find the EnemyCanvas even while it is
        // inactive.
        return enemy.GetComponentInChildren<EnemyCanvas>(true).hpTopImage.fillAmount;
    }

    [Fact]
    public void TouchSteersTowardTheFingerAndFiresOnlyWhileHeld()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            Assert.Equal(0, Count<Projectile>());
            // Screen x 300 lies left of 540, and y 1152 is the submarine's own height (541 1152 is
            // a pixel beside it elsewhere here), so the submarine must move left without leaving y
            // 1.
            Play(game, "down TouchPanel 300 1152", "wait 0.5");
            Assert.True(PlayerPos.x < -0.3f && Math.Abs(PlayerPos.y - 1f) < 0.05f);
            Assert.True(Count<Projectile>() > 0);
            Play(game, "up", "wait 2");
            Assert.Equal(0, Count<Projectile>());
        }
    }

    [Fact]
    public void CameraClimbsOnlyUpwardAndScoreIsItsHeightTimesTen()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            // A finger near the top of the screen, dragged back to the same point every half
            // second, keeps the submarine climbing while the camera follows.
            Play(game, "down TouchPanel 540 1900");
            for (int i = 0; i < 6; i++)
            {
                Play(game, "wait 0.5", "drag 540 1900");
            }
            // The finger is dragged low on the screen so the submarine sinks; the camera must not
            // follow it down.
            Play(game, "drag 540 200", "wait 0.5");
            float top = CameraY;
            Assert.True(top > 5f);
            Play(game, "wait 1.5");
            Assert.Equal(top, CameraY);
            Assert.True(PlayerPos.y < top);
            // The score is the camera's highest y times ten, truncated: a top of 6.37 gives 63,
            // shown as "63 M".
            int score = (int)(top * 10f);
            Assert.Equal(score, (int)Num(game, "score"));
            Assert.Equal(score + " M", game.Shown("score text"));
            RectTransform arrow = (RectTransform)Program.Named("RainbowArrow")[0].transform;
            // The arrow's x grows linearly, 846 across 600 of height counted from -5: a top of 6
            // gives 846 × 11 / 600 = 15.51, checked to one decimal.
            Assert.Equal(846f * (top + 5f) / 600f, arrow.anchoredPosition.x, 1);
        }
    }

    [Fact]
    public void StageSectionsBackgroundAndWallsFollowTheClimb()
    {
        using (Game game = new Game())
        {
            Transform right = Program.Named("RightWall")[0].transform, left = Program.Named("LeftWall")[0].transform;
            // Each wall sits half a unit outside ±2.8125, so its local x is ±3.3125 before any
            // play.
            Assert.Equal(2.8125f + 0.5f, right.localPosition.x, 3);
            Assert.Equal(-2.8125f - 0.5f, left.localPosition.x, 3);
            Play(game, Round);
            Play(game, "down TouchPanel 540 1900");
            for (int i = 0; i < 16; i++)
            {
                Play(game, "wait 0.5", "drag 540 1900");
            }
            float cam = CameraY;
            Assert.True(cam > 20f);
            // Middle and side sections take turns every 5 up from the opening middle one at 2.5.
            List<Map> sections = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Map>()).Where(m => m != null).ToList();
            Assert.Contains(sections, m => m.mapType == EMAPTYPE.MIDDLE);
            Assert.Contains(sections, m => m.mapType == EMAPTYPE.SIDE);
            // At least one section must lie less than 10 below the camera or above it, so sections
            // are laid ahead of the climb, not only behind it.
            Assert.Contains(sections, m => m.transform.position.y > cam - 10f);
            Assert.All(sections, m =>
            {
                // Rounds each section's height to its slot: y 12.5 gives step 2 and must be
                // MIDDLE, y 7.5 gives step 1 and must be SIDE.
                int step = (int)Math.Round((m.transform.position.y - 2.5f) / 5f);
                Assert.Equal(2.5f + 5f * step, m.transform.position.y, 3);
                Assert.Equal(step % 2 == 0 ? EMAPTYPE.MIDDLE : EMAPTYPE.SIDE, m.mapType);
            });
            foreach (string name in new[] { "BG0", "BG1" })
            {
                float y = Program.Named(name)[0].transform.localPosition.y;
                // Both background layers stay within 7 of their parent while the view climbs past
                // 20, and BG0 must have moved off zero.
                Assert.True(Math.Abs(y) <= 7f, name + " at " + y);
            }
            Assert.NotEqual(0f, Program.Named("BG0")[0].transform.localPosition.y);
        }
    }

    [Fact]
    public void WavesComeAboveTheScreenWithFuelItemsAndLeaveBelowIt()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            Play(game, "wait 6");
            List<GameObject> enemies = Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("Enemy")).ToList();
            Assert.True(enemies.Count >= 3);
            // Every enemy of the first waves appears at about y 5, above the opening view, and
            // within x ±2.25, inside the walls.
            Assert.All(enemies, e => Assert.True(Math.Abs(e.transform.position.y - 5f) <= 0.2f && Math.Abs(e.transform.position.x) <= 2.25f));
            Assert.True(Count<FuelItem>() > 0);
            // An enemy off the centre line, away from x 0 where the finger keeps the climb; once
            // the camera is past 12 it lies below the view and must be switched off.
            GameObject side = enemies.First(e => Math.Abs(e.transform.position.x) > 1f);
            Play(game, "down TouchPanel 540 1900");
            for (int i = 0; i < 10; i++)
            {
                Play(game, "wait 0.5", "drag 540 1900");
            }
            Assert.True(CameraY > 12f);
            Assert.False(side.activeSelf);
        }
    }

    [Fact]
    public void ShotsWhitenAndEmptyTheHpBarAndAKillPaysOneCoin()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            // Seven hp at (0, 2.5), straight above the submarine at (0, 1), is little enough to
            // die within the waits below.
            GameObject enemy = Put("Enemy", 0f, 2.5f);
            enemy.GetComponent<Enemy>().SetHp(7f);
            SpriteRenderer body = enemy.GetComponentInChildren<SpriteRenderer>();
            Color normal = body.color;
            // A finger held on the submarine fires upward; after 0.75 s the enemy is hurt but
            // alive and drawn lighter (green up by over 0.1), and no coin is paid before the kill.
            Play(game, TouchAt(0f, 1f), "wait 0.75");
            float hp = HpBar(enemy);
            Assert.True(hp > 0f && hp < 1f);
            Assert.True(body.color.g > normal.g + 0.1f);
            Assert.Equal(0f, Num(game, "round coins"));
            Play(game, "wait 0.5");
            Assert.Equal(0f, HpBar(enemy));
            Assert.False(body.enabled);
            Assert.True(enemy.transform.Find("DieEffect").gameObject.activeSelf);
            bool pooled = false;
            // Polls in 0.02 s steps, for at most 1.2 s, until the enemy goes back to its pool; the
            // coin is checked only after that.
            for (int i = 0; i < 60 && !pooled; i++)
            {
                Play(game, "wait 0.02");
                pooled = !enemy.activeSelf;
            }
            Assert.True(pooled);
            Assert.Equal(1f, Num(game, "round coins"));
        }
    }

    [Fact]
    public void EachPlanesWeaponDamagesAnEnemy()
    {
        using (Game game = new Game())
        {
            // Stops on the Upgrade screen so each loop can equip its plane before tapping
            // UpgradePlay.
            Play(game, "tap MainPlay", "wait 2.5");
            for (int i = 0; i < 12; i++)
            {
                // The values 0 to 11 of ESUBCANNON are tried in turn, each got through
                // GetSubCannon and put in slot 0.
                ESUBCANNON plane = (ESUBCANNON)i;
                bool rush = plane == ESUBCANNON.RUSH;
                PlayerInfo.Instance.GetSubCannon(plane);
                PlayerInfo.Instance.myData.subEquip[0] = plane;
                // The finger a pixel beside the submarine: it jiggles sideways and its own cannon fires sideways, so
                // only the plane reaches the enemy above; the dash plane fires sideways, so it jiggles up and down.
                Play(game, "tap UpgradePlay", "wait 1", rush ? "down TouchPanel 540 1153" : "down TouchPanel 541 1152");
                Assert.Equal(plane.ToString(), game.Shown("plane"));
                GameObject enemy = rush ? Put("Enemy", 1.5f, 0.55f) : Put("Enemy", 0f, 2.2f);
                enemy.transform.localScale = Vector3.one;
                // A thousand hp keeps the enemy alive through the 4.5 s, so any drop in its bar
                // shows a hit.
                enemy.GetComponent<Enemy>().SetHp(1000f);
                Play(game, "wait 4.5");
                Assert.True(HpBar(enemy) < 1f, plane + " did not hit");
                // Lifts the finger, ends the round with key A, waits past the Score screen's
                // opening and retries, so the next loop starts on the Upgrade screen again.
                Play(game, "up", "key A", "wait 5", "tap ScoreRetry", "wait 2.5");
            }
        }
    }

    [Fact]
    public void BossStopsTheCameraFiresItsSkillDiesAndTheCameraFollowsAgain()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            // Placed at y 7, above the opening view; 30 hp lets the held fire kill it within the
            // loop below.
            GameObject boss = Put("BossCross", 0f, 7f);
            boss.GetComponent<EnemyHealth>().SetHp(30f);
            CameraFollowTarget follow = GameManager.Instance.cameraFollow;
            // Without a climb the boss stays out of view, so the camera keeps following and no
            // cross is fired.
            Play(game, "wait 1");
            Assert.False(follow.isStop);
            Assert.Equal(0, Count<EnemyCross>());
            // Climbing with the finger high brings the boss into view: the camera stops at exactly
            // 5 and crosses start to come.
            Play(game, "down TouchPanel 540 1900", "wait 2.5");
            Assert.True(follow.isStop);
            Assert.Equal(5f, CameraY, 2);
            Assert.True(Count<EnemyCross>() > 0);
            Assert.Equal("1", game.Shown("bosses"));
            // The four arms of a cross fly four ways, 90 degrees apart.
            GameObject cross = Engine.Objects.First(o => o.activeInHierarchy && o.GetComponent<EnemyCross>() != null);
            Play(game, "wait 2");
            Vector3[] arms = cross.GetComponentsInChildren<EnemyDirect>().Select(d => (d.transform.position - cross.transform.position).normalized).ToArray();
            Assert.Equal(4, arms.Length);
            // Each arm's unit direction must match exactly one arm, itself, with a dot product
            // over 0.9 (within about 26 degrees), so no two arms point the same way.
            Assert.All(arms, a => Assert.Single(arms, b => Vector3.Dot(a, b) > 0.9f));
            // Waits in half-second steps, at most 20 s, for the finger held since the climb to
            // kill the boss.
            for (int i = 0; i < 40 && boss.activeSelf; i++)
            {
                Play(game, "wait 0.5");
            }
            Assert.False(boss.activeSelf);
            Assert.False(Submarine.Instance.isDie);
            // Exactly one death particle, so the boss's death is played once.
            Assert.Equal(1, Engine.Objects.Count(o => o.name.StartsWith("BossDieParticle(")));
            Assert.False(follow.isStop);
            // With the boss gone the camera is released and climbs past 5 again with the
            // submarine.
            Play(game, "drag 540 1900", "wait 1");
            Assert.True(CameraY > 5.5f);
        }
    }

    [Fact]
    public void HitCostsFuelFlashesBloodShakesAndBlinks()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            // The blood overlay exists only around a hit: none before, one right after, none once
            // the blink ends.
            Assert.Empty(Program.Named("BloodScreen"));
            GameObject shot = Put("EnemyProjectile", 0f, 1f);
            Play(game, "wait 0.1");
            // 1.00 less 0.20 for the hit and about 0.004 of drain (0.4 s of round at 0.01 a
            // second) gives 0.80 to two places.
            Assert.Equal(0.80f, Num(game, "fuel"), 2);
            Assert.False(shot.activeSelf);
            Assert.Single(Program.Named("BloodScreen"));
            // The camera is turned away from identity while it shakes and must be back at identity
            // after the blink.
            Assert.NotEqual(Quaternion.identity, Camera.main.transform.rotation);
            Assert.True(Submarine.Instance.isInvincible);
            Play(game, "wait 0.1");
            // The blink shows as some submarine renderer having alpha below 1.
            Assert.Contains(Submarine.Instance.spriteRenderers, r => r.color.a < 1f);
            Play(game, "wait 1");
            Assert.Empty(Program.Named("BloodScreen"));
            Assert.Equal(Quaternion.identity, Camera.main.transform.rotation);
            Assert.False(Submarine.Instance.isInvincible);
            Assert.All(Submarine.Instance.spriteRenderers, r => Assert.Equal(1f, r.color.a));
        }
    }

    [Fact]
    public void FuelDrainsAndAnItemFliesToTheGaugeAndRefillsIt()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            Play(game, "wait 10");
            // The round has run 10.3 s (0.3 s of Round's last wait plus 10), and 1.00 - 0.103
            // rounds to 0.90, which fits a drain of 0.01 a second.
            Assert.Equal(0.90f, Num(game, "fuel"), 2);
            // An item placed on the submarine is picked up at once and starts a FuelEffect flying
            // toward UIManager's target.
            Put("FuelItem", PlayerPos.x, PlayerPos.y);
            Play(game, "wait 0.1");
            RectTransform effect = (RectTransform)Program.Named("FuelEffect(Clone)")[0].transform;
            Vector3 from = effect.anchoredPosition3D;
            Play(game, "wait 0.7");
            Assert.True((effect.anchoredPosition3D - UIManager.Instance.target.anchoredPosition3D).magnitude
                < (from - UIManager.Instance.target.anchoredPosition3D).magnitude);
            // While the effect flies nothing is refilled: about 11.1 s of drain leaves 0.89.
            Assert.Equal(0.89f, Num(game, "fuel"), 2);
            Play(game, "wait 0.8");
            Assert.Empty(Program.Named("FuelEffect(Clone)"));
            // The refill lands only when the effect is gone: about 0.881 left plus the item's
            // share shows 0.92, so an item adds about 0.04.
            Assert.Equal(0.92f, Num(game, "fuel"), 2);
        }
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            // Three seconds of play under a held finger, then Pause; the fuel text and spawn level
            // are kept to compare across the paused wait.
            Play(game, "down TouchPanel 540 1152", "wait 3", "tap Pause");
            Assert.Equal("yes", game.Shown("paused"));
            Assert.Equal("PausePopup", game.Shown("popups"));
            Assert.Equal(0f, Time.timeScale);
            string fuel = game.Shown("fuel");
            int level = EnemySpawnManager.Instance.enemyLevel;
            // With timeScale at 0, five seconds of wait advance neither drain nor waves.
            Play(game, "wait 5");
            Assert.Equal(fuel, game.Shown("fuel"));
            Assert.Equal(level, EnemySpawnManager.Instance.enemyLevel);
            Play(game, "tap Resume");
            Assert.Null(game.Shown("paused"));
            Assert.Equal("", game.Shown("popups"));
            Assert.Equal(1f, Time.timeScale);
            Play(game, "wait 2");
            Assert.NotEqual(fuel, game.Shown("fuel"));
            Assert.Equal(0, Count<Projectile>());
            // Two seconds after resuming, one more wave has raised the level by one, the same
            // two-second step EachWaveRaisesTheLevelAndWithItTheEnemyCountAndHp checks.
            Assert.Equal(level + 1, EnemySpawnManager.Instance.enemyLevel);
        }
    }

    [Fact]
    public void GameOverOpensTheScoreScreenCountingUpAndSavesAndReportsTheBest()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            // About two seconds of climb puts the score above 20 before the round ends.
            Play(game, "down TouchPanel 540 1900", "wait 1", "drag 540 1900", "wait 1", "up");
            // The round's coins are set by hand so the score screen's coin texts can be checked
            // against 3.
            GameManager.Instance.gameGetCoin = 3;
            string output = "";
            for (int i = 0; i < 5; i++)
            {
                // An enemy on the submarine every second costs 0.2 a hit, so five hits empty the
                // tank even with a blink between them.
                Put("Enemy", PlayerPos.x, PlayerPos.y);
                // ScreenTests.Output captures what the waits print, which is where the leaderboard
                // report appears.
                output += ScreenTests.Output(() => Play(game, "wait 1"));
            }
            Assert.EndsWith("(dead)", game.Shown("player"));
            int score = (int)Num(game, "score");
            Assert.True(score > 20);
            Assert.Contains("LeaderBoard Report Score: " + score, output);
            Assert.Equal(score, (int)Num(game, "best"));
            int frames = 0;
            // Counts 0.017 s frames until the Score screen shows; 170 to 250 of them put it about
            // 2.9 to 4.3 s after death.
            while (!game.Shown("screens").Contains("Score") && frames++ < 400)
            {
                Play(game, "wait 0.017");
            }
            Assert.InRange(frames, 170, 250);
            int shown = int.Parse(game.Shown("final score text").TrimEnd('M'));
            // The final score counts up: only part of the way when the screen opens, then the full
            // value with its M suffix 1.3 s later.
            Assert.True(shown < score);
            Play(game, "wait 1.3");
            Assert.Equal(score + "M", game.Shown("final score text"));
            Assert.Equal(score + "M", game.Shown("final best text"));
            Assert.Equal("3", game.Shown("round coins text"));
            Assert.Equal("3", game.Shown("coins"));
        }
    }

    [Fact]
    public void KeyAEndsTheRoundAndResetSceneRebuildsTheScene()
    {
        using (Game game = new Game())
        {
            Play(game, Round);
            Play(game, "key A");
            Assert.EndsWith("(dead)", game.Shown("player"));
            string fuel = game.Shown("fuel");
            Play(game, "wait 2");
            // After key A the fuel no longer drains.
            Assert.Equal(fuel, game.Shown("fuel"));
            Play(game, "wait 2.3");
            // The Score screen is the only one shown 4.3 s after key A.
            Assert.Equal("Score", game.Shown("screens"));
            Play(game, "tap ScoreHome", "wait 1", "tap SettingOpen");
            GameManager before = GameManager.Instance;
            // The rebuild must bring a new GameManager instance, the Main screen with no popup,
            // and exactly one GameManager and one SocialPlatformManager, not the old ones beside
            // the new.
            Play(game, "tap ResetScene");
            Play(game, "wait 0.5");
            Assert.NotSame(before, GameManager.Instance);
            Assert.Equal("Main", game.Shown("screens"));
            Assert.Equal("", game.Shown("popups"));
            Assert.Single(Engine.Objects, o => o.GetComponent<GameManager>() != null);
            Assert.Single(Engine.Objects, o => o.GetComponent<SocialPlatformManager>() != null);
            // A full Round then plays from the rebuilt scene, with the submarine back at (0, 1).
            Play(game, Round);
            Assert.Equal("MainGame", game.Shown("screens"));
            Assert.Equal("0.00 1.00", game.Shown("player"));
        }
    }
}

/// <summary>
/// The rules a round rests on: hits and fuel, plane handover, spawn levels, bosses, kills.
/// </summary>
public class PlayRuleTests
{
    static void Play(Game game, params string[] lines)
    {
        PlayTests.Play(game, lines);
    }

    static float Fuel(Game game)
    {
        return PlayTests.Num(game, "fuel");
    }

    static GameObject HitPlayer()
    {
        // An enemy placed on the submarine's own position touches it on the next frames and costs
        // a hit.
        return PlayTests.Put("Enemy", PlayTests.PlayerPos.x, PlayTests.PlayerPos.y);
    }

    static void Equip(params ESUBCANNON[] planes)
    {
        PlayerInfo info = PlayerInfo.Instance;
        // Opens at least three slots, more when more planes are given; slots past planes.Length
        // keep whatever they held.
        info.myData.subCanEquipCount = Math.Max(3, planes.Length);
        for (int i = 0; i < planes.Length; i++)
        {
            info.myData.subEquip[i] = planes[i];
        }
    }

    [Fact]
    public void InvincibilityAfterAHitBlocksTheNextUntilTheBlinkEnds()
    {
        using (Game game = new Game())
        {
            Play(game, PlayTests.Round);
            HitPlayer();
            // 1.00 - 0.20 - about 0.008 of drain (0.8 s of round) leaves 0.79.
            Play(game, "wait 0.5");
            Assert.Equal(0.79f, Fuel(game), 2);
            // This second hit comes 0.5 s after the first, inside the blink: the fuel stays 0.79,
            // yet the enemy still plays its death.
            GameObject second = HitPlayer();
            Play(game, "wait 0.3");
            Assert.Equal(0.79f, Fuel(game), 2);
            Assert.True(second.transform.Find("DieEffect").gameObject.activeSelf);
            Play(game, "wait 0.2");
            // About a second after the first hit the blink has ended, so this one costs 0.2 more:
            // about 0.586, which shows as 0.59.
            HitPlayer();
            Play(game, "wait 0.1");
            Assert.Equal(0.59f, Fuel(game), 2);
        }
    }

    [Fact]
    public void BossContactHitsAgainEachTimeTheBlinkEndsUntilTheTankIsEmpty()
    {
        using (Game game = new Game())
        {
            Play(game, PlayTests.Round);
            // A boss with 1000 hp sitting on the submarine survives the contact and keeps touching
            // it.
            PlayTests.Put("BossCross", 0f, 1f).GetComponent<EnemyHealth>().SetHp(1000f);
            Play(game, "wait 0.1");
            Assert.Equal(0.80f, Fuel(game), 2);
            Play(game, "wait 2");
            // Three hits in 2.4 s of round, one each time the blink ends: 1.00 - 0.60 - 0.024 =
            // 0.376, which is 0.38 to two places.
            Assert.Equal(0.38f, Fuel(game), 2);
            Assert.False(Submarine.Instance.isDie);
            Play(game, "wait 2");
            // Two more hits take the last 0.4.
            Assert.True(Submarine.Instance.isDie);
        }
    }

    [Fact]
    public void FuelWarningStartsWhenTheGaugeCrosses015DownAndEndsGreen()
    {
        using (Game game = new Game())
        {
            Play(game, PlayTests.Round);
            // After 84.3 s of round the fuel is about 0.157, just above the 0.15 mark.
            Play(game, "wait 84");
            Image gauge = Program.Named("FuelGauge")[0].GetComponent<Image>();
            Color green = myColor.GetColor(0, 255, 137);
            Assert.Equal(0.16f, Fuel(game), 2);
            Assert.Null(game.Shown("warning"));
            int frames = 0;
            // Steps 0.017 s frames, at most 120 (about 2 s), until the warning shows; the fuel is
            // then 0.15.
            while (game.Shown("warning") == null && frames++ < 120)
            {
                Play(game, "wait 0.017");
            }
            Assert.Equal(0.15f, Fuel(game), 2);
            Play(game, "wait 0.25");
            Assert.Equal(myColor.GetColor(228, 0, 18), gauge.color);
            Play(game, "wait 2");
            Assert.Null(game.Shown("warning"));
            Assert.Equal(green, gauge.color);
            // The warning starts only on the crossing, so it stays off while the fuel goes on
            // falling below 0.15.
            Play(game, "wait 5");
            Assert.Null(game.Shown("warning"));
        }
    }

    [Fact]
    public void FuelItemRefillsHalfDuringTheDash()
    {
        using (Game game = new Game())
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.RUSH);
            Equip(ESUBCANNON.RUSH);
            Play(game, PlayTests.Round);
            Play(game, "wait 10");
            Assert.Equal("RUSH", game.Shown("plane"));
            PlayTests.Put("FuelItem", PlayTests.PlayerPos.x, PlayTests.PlayerPos.y);
            Play(game, "wait 1.7");
            // At 12 s of round the drain alone would leave 0.88; 0.90 is about half the 0.04 a
            // normal item adds in FuelDrainsAndAnItemFliesToTheGaugeAndRefillsIt.
            Assert.Equal(0.90f, Fuel(game), 2);
        }
    }

    [Fact]
    public void DrainedTankHandsOverToTheNextOwnedPlaneAndTheLastTankEndsTheRound()
    {
        using (Game game = new Game(10))
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.SPLASH);
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            // NONE_END and V, for which GetSubCannon is not called, sit between SPLASH and GUIDE;
            // the handover passes over both to GUIDE.
            Equip(ESUBCANNON.SPLASH, ESUBCANNON.NONE_END, ESUBCANNON.V, ESUBCANNON.GUIDE);
            Play(game, PlayTests.Round);
            GameObject splash = Submarine.Instance.selectedCannon[0];
            // A full tank lasts about 100 s at 0.01 a second: SPLASH is still on at 99.3 s of
            // round and handed over by 100.3 s.
            Play(game, "wait 99");
            Assert.Equal("SPLASH", game.Shown("plane"));
            Play(game, "wait 1");
            Assert.Equal("GUIDE", game.Shown("plane"));
            Assert.True(Fuel(game) > 0.98f);
            // The old plane is detached at once and gone 4.5 s later, and with no finger down no
            // projectile is left.
            Assert.Null(splash.transform.parent);
            Assert.True(Submarine.Instance.selectedCannon[1].activeSelf);
            Play(game, "wait 4.5");
            Assert.True(splash == null);
            Assert.Equal(0, PlayTests.Count<Projectile>());
            // The handover's blink, with no hit before it, leaves the fuel particles green.
            Assert.Equal(myColor.GetColor(0, 255, 137), UIManager.Instance.fuelParticleSystem.startColor);
            // With no shot fired the enemies come through: hits aside, only the drain empties the last tank.
            Submarine.Instance.isInvincible = true;
            // With hits blocked only the drain counts: the last tank holds past 95 s and is empty
            // by 100 s, and the Score screen follows 4.5 s after.
            Play(game, "wait 95");
            Assert.False(Submarine.Instance.isDie);
            Play(game, "wait 5");
            Assert.True(Submarine.Instance.isDie);
            Play(game, "wait 4.5");
            Assert.Equal("Score", game.Shown("screens"));
        }
    }

    [Fact]
    public void HitsThatEmptyATankHandOverAndTheNextPlaneFiresOnWhileTouched()
    {
        using (Game game = new Game())
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.NORMAL);
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            Equip(ESUBCANNON.NORMAL, ESUBCANNON.GUIDE);
            Play(game, PlayTests.Round);
            // The finger stays on the submarine for the whole test, so the next plane must keep
            // firing after the handover.
            Play(game, PlayTests.TouchAt(0f, 1f));
            // Four hits a second apart: 1.00 - 0.80 - about 0.043 of drain leaves about 0.157.
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal("NORMAL", game.Shown("plane"));
                HitPlayer();
                Play(game, "wait 1");
            }
            // One more second of drain takes the fuel to about 0.147, below 0.15, and turns the
            // warning on.
            Play(game, "wait 1");
            Assert.Equal("on", game.Shown("warning"));
            HitPlayer();
            Play(game, "wait 1");
            Assert.Equal("GUIDE", game.Shown("plane"));
            // The fifth hit empties NORMAL's tank; GUIDE's fresh tank shows 0.99 after a second of
            // drain and clears the warning.
            Assert.Equal(0.99f, Fuel(game), 2);
            Assert.Null(game.Shown("warning"));
            Assert.Contains(Engine.Objects, o => o.activeInHierarchy && o.GetComponent<GuideMissile>() != null);
            // Five hits of 0.2 empty GUIDE's tank, the last plane equipped, so the round ends.
            for (int i = 0; i < 5; i++)
            {
                Assert.False(Submarine.Instance.isDie);
                HitPlayer();
                Play(game, "wait 1");
            }
            Assert.True(Submarine.Instance.isDie);
        }
    }

    [Fact]
    public void AGuideMissileLockedOnAnEnemyFliesAtItsOwnSpeed()
    {
        using (Game game = new Game())
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            Equip(ESUBCANNON.GUIDE);
            Play(game, PlayTests.Round);
            // An enemy at (0, 3.5) with 1000 hp stays as a target throughout.
            PlayTests.Put("Enemy", 0f, 3.5f).GetComponent<Enemy>().SetHp(1000f);
            Play(game, "down TouchPanel 541 1152");
            GuideMissile locked = null;
            // Polls frames for at most about 2 s until some missile has locked on a target more
            // than 2 units away.
            for (int i = 0; i < 120 && locked == null; i++)
            {
                Play(game, "wait 0.017");
                locked = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<GuideMissile>())
                    .FirstOrDefault(m => m != null && m.target != null && (m.target.position - m.transform.position).magnitude > 2f);
            }
            Assert.NotNull(locked);
            Play(game, "wait 0.04");
            Assert.NotNull(locked.target);
            // Checked 0.04 s later, still locked: the missile's speed equals its moveSpeedPerSec
            // to two places.
            Assert.Equal(locked.moveSpeedPerSec, locked.rigidbody2D.velocity.magnitude, 2);
        }
    }

    [Fact]
    public void EachWaveRaisesTheLevelAndWithItTheEnemyCountAndHp()
    {
        using (Game game = new Game())
        {
            Play(game, PlayTests.Round);
            HashSet<GameObject> seen = new HashSet<GameObject>();
            int most = 0;
            for (int wave = 1; wave <= 15; wave++)
            {
                // The level is already one ahead of the wave just spawned, so wave w is checked at
                // level w + 1.
                Assert.Equal(wave + 1, EnemySpawnManager.Instance.enemyLevel);
                // seen.Add inside the filter keeps only enemies not counted in an earlier wave and
                // records them for the next.
                List<GameObject> fresh = Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("Enemy") && seen.Add(o)).ToList();
                // Cap by wave: 1 for wave 1, 2 for waves 2 and 3, 3 for waves 4 and 5, 4 from wave
                // 6 on; max hp is 7 times the wave, so wave 5 allows up to 3 enemies of 35 hp.
                int cap = wave < 2 ? 1 : wave < 4 ? 2 : wave < 6 ? 3 : 4;
                Assert.InRange(fresh.Count, 1, cap);
                Assert.All(fresh, e => Assert.Equal(7f * wave, e.GetComponent<EnemyHealth>().myHpMax));
                most = Math.Max(most, fresh.Count);
                Play(game, "wait 2");
            }
            // Within 15 waves the full cap of 4 must have been reached at least once.
            Assert.Equal(4, most);
        }
    }

    [Fact]
    public void FollowEnemiesComeOnlyHighUpBetweenLevelsTenAndTwenty()
    {
        using (Game game = new Game())
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.RUSH);
            Equip(ESUBCANNON.RUSH);
            Play(game, PlayTests.Round);
            Play(game, "down TouchPanel 540 1900");
            EnemySpawnManager spawner = EnemySpawnManager.Instance;
            HashSet<GameObject> seen = new HashSet<GameObject>();
            int follows = 0;
            // Climbs with the finger high, checking every 0.25 s, until the level passes 23.
            while (spawner.enemyLevel <= 23)
            {
                Play(game, "drag 540 1900", "wait 0.25");
                foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<EnemyFollow>() != null && seen.Add(o)))
                {
                    // The level was raised after the wave that brought the enemy, so that wave's
                    // level is one less; a follow enemy at level 12 must have 42 hp.
                    int level = spawner.enemyLevel - 1;
                    Assert.InRange(level, 10, 20);
                    Assert.True(spawner.myHeightRatio > 0.5f);
                    Assert.Equal(3.5f * level, o.GetComponent<EnemyHealth>().myHpMax);
                    follows++;
                }
            }
            Assert.True(follows > 0);
        }
    }

    [Fact]
    public void WormsComeHighUpFromLevelFiveScalersAndShootersAboveTwenty()
    {
        using (Game game = new Game())
        {
            Play(game, PlayTests.Round);
            Submarine.Instance.isInvincible = true;
            // Moving the submarine to y 300 puts the spawner's height ratio above 0.5;
            // invincibility keeps enemies from ending the round meanwhile.
            Submarine.Instance.transform.position = new Vector3(0f, 300f, 0f);
            Play(game, "wait 0.5");
            EnemySpawnManager spawner = EnemySpawnManager.Instance;
            Assert.True(spawner.myHeightRatio > 0.5f);
            Func<EENEMYTYPE, int> count = type => Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<Enemy>() != null && o.GetComponent<Enemy>().myEnemyType == type);
            // With the level set by hand, the next two seconds must bring exactly one worm at
            // level 5, and one scaler and one shooter at level 21.
            spawner.enemyLevel = 5;
            Play(game, "wait 2");
            Assert.Equal(1, count(EENEMYTYPE.WORM));
            spawner.enemyLevel = 21;
            Play(game, "wait 2");
            Assert.Equal(1, count(EENEMYTYPE.SCALE));
            Assert.Equal(1, count(EENEMYTYPE.SHOOT));
        }
    }

    [Fact]
    public void ARadialBossKilledMidVolleyFiresAgainWhenReused()
    {
        using (Game game = new Game())
        {
            Play(game, PlayTests.Round);
            Submarine.Instance.isInvincible = true;
            Func<int> shots = () => Engine.Objects.Count(o => o.activeInHierarchy && o.CompareTag("EnemyProjectile"));
            GameObject boss = PlayTests.Put("BossRadial01", 0f, 4f);
            boss.GetComponent<EnemyHealth>().SetHp(1000f);
            // 5.5 s lets the boss start a volley.
            Play(game, "wait 5.5");
            Assert.True(shots() > 0);
            // Killed with HitMe mid-volley; 8 s later the boss is back in its pool and none of its
            // shots remain.
            boss.GetComponent<EnemyHealth>().HitMe(1000f);
            Play(game, "wait 8");
            Assert.False(boss.activeSelf);
            Assert.Equal(0, shots());
            // The pool hands back the same boss object, placed 4 above the camera, and it must
            // fire again on this second use.
            Assert.Same(boss, PlayTests.Put("BossRadial01", 0f, PlayTests.CameraY + 4f));
            boss.GetComponent<EnemyHealth>().SetHp(1000f);
            Play(game, "wait 5.5");
            Assert.True(shots() > 0);
        }
    }

    [Fact]
    public void BossRollTakesABossFromItsPoolWithHpByLevel()
    {
        using (Game game = new Game(2))
        {
            Play(game, PlayTests.Round);
            GameObject boss = null;
            // Polls every 0.5 s, for at most 10 s, for the first active EnemyBoss.
            for (int i = 0; i < 20 && boss == null; i++)
            {
                Play(game, "wait 0.5");
                boss = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.CompareTag("EnemyBoss"));
            }
            Assert.NotNull(boss);
            Assert.Equal("BossDownEnemy(Clone)", boss.name);
            // Boss hp is 30 times the level before the spawner's raise, as for waves: an
            // enemyLevel of 3 gives 60.
            Assert.Equal(30f * (EnemySpawnManager.Instance.enemyLevel - 1), boss.GetComponent<EnemyHealth>().myHpMax);
            Assert.True(GameManager.Instance.cameraFollow.isStop);
        }
    }

    [Fact]
    public void WavesStopWhenTheRoundEnds()
    {
        using (Game game = new Game(2))
        {
            Play(game, PlayTests.Round);
            // A wave that finds its pools empty takes nothing, and the round still ends and is reported.
            List<GameObject> taken = new List<GameObject>();
            foreach (string pool in new[] { "Enemy", "EnemyBar" })
            {
                // Takes every free Enemy and EnemyBar object, parked at y 100, so the waves of the
                // next 4 s find those pools empty.
                while (ObjectPoolManager.TryGetNextObject(pool, new Vector3(0f, 100f, 0f), Quaternion.identity, out GameObject go))
                {
                    taken.Add(go);
                }
            }
            Play(game, "wait 4");
            // Switched off again before the round ends, so any enemy still active at the end comes
            // from the spawner.
            taken.ForEach(go => go.SetActive(false));
            string output = ScreenTests.Output(() => Play(game, "key A", "wait 4.5"));
            Assert.Contains("LeaderBoard Report Score", output);
            Assert.Equal("Score", game.Shown("screens"));
            int level = EnemySpawnManager.Instance.enemyLevel;
            // Twenty seconds on the Score screen would otherwise bring ten waves; the level must
            // not move and no enemy or boss may be active.
            Play(game, "wait 20");
            Assert.Equal(level, EnemySpawnManager.Instance.enemyLevel);
            Assert.DoesNotContain(Engine.Objects, o => o.activeInHierarchy && (o.CompareTag("Enemy") || o.CompareTag("EnemyBoss")));
        }
    }
}
