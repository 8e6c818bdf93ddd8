/*
 * Drives the game through scripted player lines (tap, wait, key, down, drag, up, type, answer) on
 * a fresh Game in each test, then checks what Shown reports, what was printed to the console, and
 * the state of singletons such as PlayerInfo, AudioManager, GameManager and IapManager. Most tests
 * open with ToUpgrade and reach the score screen through Round or KillRound. Play insists that
 * every line is taken, Output captures printed ad, link and leaderboard lines, and Active asks
 * Program.Named whether an object is live. Restart relaunches on the same save, so it shows what
 * is persisted.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The screens around a round, the shop, ads, the debug popup: one short test each,
/// played from the start (example/) as a player types it.
/// </summary>
public class ScreenTests
{
    /// <summary>
    /// Taps the main play button, then waits out the screen change to Upgrade. A later test takes
    /// 0.5 plus 2 seconds, the same 2.5 in all, to get there.
    /// </summary>
    internal static readonly string[] ToUpgrade = { "tap MainPlay", "wait 2.5" };
    // A round ended at once by the debug key A, then its score screen.
    internal static readonly string[] Round = { "tap UpgradePlay", "wait 1", "key A", "wait 5" };
    // A round held under the first enemy until the main cannon kills it (a kill with seed 1), then ended.
    internal static readonly string[] KillRound = { "tap UpgradePlay", "wait 1", "down TouchPanel 713 1700", "wait 6", "up", "key A", "wait 5" };

    /// <summary>Runs the lines; each must be taken (no refusal, no error).</summary>
    internal static void Play(Game game, params string[] lines)
    {
        // Do returns an empty string when every line was taken. Refusal text such as "blocked by
        // ..." or "button ... did not click" makes the assertion fail and shows up in the failure
        // message.
        Assert.Equal("", game.Do(lines));
    }

    /// <summary>What the game printed while running the action.</summary>
    internal static string Output(Action action)
    {
        // The current writer is saved first so it can be put back once the captured action ends.
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps later output going to the real console even when action
            // throws, which happens whenever an assertion inside Play fails.
            Console.SetOut(old);
        }
        // The writer keeps its text after Console.Out has moved back, so it is read only after the
        // restore.
        return writer.ToString();
    }

    /// <summary>
    /// True when Program.Named finds at least one object by that name. Tests use it to see whether
    /// a button or block is up.
    /// </summary>
    internal static bool Active(string name)
    {
        return Program.Named(name).Count > 0;
    }

    /// <summary>
    /// A launch with no save shows the Main screen with best distance 0 M and no coins. Sound and
    /// music are on, background music is already playing, and the Off switches are the ones shown.
    /// </summary>
    [Fact]
    public void LaunchShowsMainWithBestCoinsAndSound()
    {
        using (Game game = new Game())
        {
            Assert.Equal("Main", game.Shown("screens"));
            Assert.Equal("0 M", game.Shown("best text"));
            Assert.Equal("0", game.Shown("coin text"));
            Assert.Equal("on", game.Shown("music"));
            Assert.True(AudioManager.Instance.bgmSource.isPlaying);
            Assert.True(Active("SoundOff") && Active("MusicOff"));
            Assert.False(Active("SoundOn") || Active("MusicOn"));
        }
    }

    [Fact]
    public void MainPlayOpensUpgradeWithTheTutorialOnTheFirstVisitOnly()
    {
        using (Game game = new Game())
        {
            // Half a second into the change, TouchBlock still swallows taps, so Rate is refused.
            // Do reports the refusal rather than throwing.
            Assert.StartsWith("blocked by TouchBlock", game.Do("tap MainPlay", "wait 0.5", "tap Rate"));
            // 0.5 plus 2 seconds completes the same 2.5 second change that ToUpgrade waits.
            Play(game, "wait 2");
            Assert.Equal("Upgrade", game.Shown("screens"));
            Assert.Equal("Tap an equip slot", game.Shown("tutorial"));
            Play(game, "tap Tutorial");
            Assert.Equal("Tap a plane to equip it", game.Shown("tutorial"));
            // Two more taps pass the tutorial's last step and close it, leaving no popup.
            Play(game, "tap Tutorial", "tap Tutorial");
            Assert.Equal("", game.Shown("popups"));
            Play(game, "tap UpgradeHome", "wait 1.5");
            // The tutorial has been seen, so the second visit to Upgrade opens with no popup.
            Play(game, ToUpgrade);
            Assert.Equal("", game.Shown("popups"));
        }
    }

    [Fact]
    public void RateAndFacebookLinksOpenAndTheRatePopupComesAfterThreeStarts()
    {
        using (Game game = new Game())
        {
            // Both buttons only print OpenURL lines, which is why the console output is captured
            // rather than a screen checked.
            string links = Output(() => Play(game, "tap Rate", "tap Facebook"));
            Assert.Contains("OpenURL: market://details?id=", links);
            Assert.Contains("OpenURL: https://www.facebook.com/", links);
            Play(game, ToUpgrade);
            Play(game, Round);
            Play(game, "tap ScoreHome", "wait 1");
            // One finished round is not enough for the rate popup.
            Assert.Equal("", game.Shown("popups"));
            Play(game, ToUpgrade);
            Play(game, Round);
            Play(game, "tap ScoreRetry", "wait 1.5");
            Play(game, Round);
            Play(game, "tap ScoreHome", "wait 1");
            // After the third round, counting the retry, going home brings up RatePopup.
            Assert.Equal("RatePopup", game.Shown("popups"));
            Play(game, "tap RatePopupClose", "wait 0.5");
            Assert.Equal("", game.Shown("popups"));
        }
    }

    [Fact]
    public void BackKeyAsksToQuitOnMainAndGoesHomeFromUpgrade()
    {
        using (Game game = new Game())
        {
            Play(game, ToUpgrade);
            // Escape on Upgrade goes back to Main after the 1.5 second change.
            Play(game, "key Escape", "wait 1.5");
            Assert.Equal("Main", game.Shown("screens"));
            Play(game, "key Escape");
            // On Main, Escape opens a two-answer quit dialog instead of quitting at once.
            Assert.Equal("[1: No] [2: Yes]", game.Shown("dialog"));
            Play(game, "answer 1");
            // Shown gives null, not an empty string, when no dialog is up.
            Assert.Null(game.Shown("dialog"));
            Assert.False(UnityHost.Engine.QuitRequested);
            // Answering 2 (Yes) is the only path that sets QuitRequested.
            Play(game, "key Escape", "answer 2");
            Assert.True(UnityHost.Engine.QuitRequested);
        }
    }

    [Fact]
    public void SoundAndMusicSwitchesAreKeptAcrossARestart()
    {
        using (Game game = new Game())
        {
            // Both switches are turned off before the restart, so the checks that follow read the
            // saved values.
            Play(game, "tap SoundOff", "tap MusicOff");
            Assert.False(AudioManager.Instance.bgmSource.isPlaying);
            game.Restart();
            Assert.Equal("off", game.Shown("sound"));
            Assert.Equal("off", game.Shown("music"));
            // After the relaunch, sfxOff and the silent music show that the saved switches were
            // applied, not only drawn.
            Assert.True(AudioManager.Instance.sfxOff);
            Assert.False(AudioManager.Instance.bgmSource.isPlaying);
            Play(game, "tap SoundOn", "tap MusicOn");
            Assert.False(AudioManager.Instance.sfxOff);
            Assert.True(AudioManager.Instance.bgmSource.isPlaying);
            // Turning both back on is also saved, so the next launch shows on.
            game.Restart();
            Assert.Equal("on", game.Shown("sound"));
            Assert.Equal("on", game.Shown("music"));
        }
    }

    [Fact]
    public void LeaderboardShowsTheReportedBoard()
    {
        using (Game game = new Game())
        {
            Play(game, ToUpgrade);
            // The Upgrade screen's button prints a leaderboard line; only its prefix is checked
            // here.
            Assert.Contains("Play Games leaderboard:", Output(() => Play(game, "tap Leaderboard")));
            Play(game, Round);
            // The score screen's button prints the board reported to Play Games, with the id
            // exactly as it appears in the string.
            Assert.Contains("Play Games leaderboard: YOUR_LEADERBOARD_ID", Output(() => Play(game, "tap ScoreLeaderboard")));
        }
    }

    [Fact]
    public void PlanesAreEquippedByTapOrDragMovedAndUnequipped()
    {
        using (Game game = new Game())
        {
            // Planes are granted through PlayerInfo before the screen opens, so their tiles show
            // as owned.
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.SPLASH);
            Play(game, ToUpgrade);
            // Tapping a slot, then a plane, equips it. The list has five slots, the last two
            // locked, and NONE_END marks an empty one.
            Play(game, "tap EquipSlot0", "tap PlaneSlotGUIDE");
            Assert.Equal("GUIDE, NONE_END, NONE_END, locked NONE_END, locked NONE_END", game.Shown("equipped"));
            // The press starts on SPLASH's tile and the release is over the second slot, which
            // then holds SPLASH.
            Play(game, "down PlaneSlotSPLASH 540 850", "drag 500 900", "drag 405 1150", "wait 0.1", "up");
            Assert.StartsWith("GUIDE, SPLASH, NONE_END", game.Shown("equipped"));
            // Dragging out of slot 0 onto the third slot moves GUIDE there and leaves slot 0
            // empty, rather than copying it.
            Play(game, "down EquipSlot0 135 1150", "drag 675 1150", "wait 0.1", "up");
            Assert.StartsWith("NONE_END, SPLASH, GUIDE", game.Shown("equipped"));
            // Tapping a slot and then the plane already in it unequips that plane.
            Play(game, "tap EquipSlot2", "tap PlaneSlotGUIDE");
            Assert.StartsWith("NONE_END, SPLASH, NONE_END", game.Shown("equipped"));
            // The equipped layout is saved, so it reads the same after the relaunch.
            game.Restart();
            Assert.StartsWith("NONE_END, SPLASH, NONE_END", game.Shown("equipped"));
        }
    }

    [Fact]
    public void PlaneDetailsShowAndCoinsBuyThePlane()
    {
        using (Game game = new Game())
        {
            // 1500 coins go in before launch. That is enough for GUIDE's price of 1000 with 500
            // left over.
            PlayerInfo.Instance.AddCoin(1500, false);
            Play(game, ToUpgrade);
            Play(game, "tap PlaneSlotGUIDE");
            // The price uses the N0 format so the expected text matches whatever group separator
            // the current culture prints.
            Assert.Equal("GUIDE damage 1 fuel 100 price " + 1000.ToString("N0"), game.Shown("plane info"));
            Play(game, "tap PlaneBuy");
            // After buying, owned replaces the price, coins drop 1500 minus 1000 to 500, and GUIDE
            // joins the owned list.
            Assert.Equal("GUIDE damage 1 fuel 100 owned", game.Shown("plane info"));
            Assert.Equal("500", game.Shown("coins"));
            Assert.Equal("GUIDE", game.Shown("owned"));
            Play(game, "tap PlaneInfoClose", "wait 0.3");
            Assert.DoesNotContain("PlaneInfo", game.Shown("popups"));
        }
    }

    [Fact]
    public void UpgradeHomeGoesToMainAndPlayStartsARound()
    {
        using (Game game = new Game())
        {
            Play(game, ToUpgrade);
            Play(game, "tap UpgradeHome", "wait 1.5");
            Assert.Equal("Main", game.Shown("screens"));
            Play(game, ToUpgrade);
            // The first round opens MainGame with HowToPlay over it.
            Play(game, "tap UpgradePlay", "wait 1");
            Assert.Equal("MainGame", game.Shown("screens"));
            Assert.Equal("HowToPlay", game.Shown("popups"));
            Assert.True(GameManager.Instance.isGameStart);
            // A round starts with fuel at 1.00 and the player at 0.00 1.00.
            Assert.Equal("1.00", game.Shown("fuel"));
            Assert.Equal("0.00 1.00", game.Shown("player"));
        }
    }

    [Fact]
    public void ShopShowsWhatIsOwnedOrSoldOut()
    {
        using (Game game = new Game())
        {
            // Owning GUIDE beforehand makes its shop entry read SOLD OUT.
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            Play(game, ToUpgrade);
            Play(game, "tap ShopOpen", "wait 0.3");
            Assert.Contains("Shop", game.Shown("popups"));
            string shop = game.Shown("shop");
            Assert.Contains("GUIDE SOLD OUT", shop);
            Assert.Contains("SPLASH $1.99", shop);
            Assert.DoesNotContain("Bought", shop);
            // A sold-out item's buy button does not click at all, so Do returns the refusal line.
            Assert.Equal("button BuyGUIDE did not click\n", game.Do("tap BuyGUIDE"));
            Play(game, "tap ShopClose", "wait 0.3");
            Assert.DoesNotContain("Shop", game.Shown("popups"));
        }
    }

    [Fact]
    public void InAppBuyUnpaidIsReleasedAndPaidIsDelivered()
    {
        using (Game game = new Game())
        {
            Play(game, ToUpgrade);
            bool raised = false;
            // The real handler is kept so the wrapper still raises the block; the wrapper then
            // records whether LoadingBlock is live just after.
            Action on = IapManager.Instance.loadingBlockOn;
            IapManager.Instance.loadingBlockOn = () =>
            {
                on();
                raised = Active("LoadingBlock");
            };
            // Billing.Paid is still unset, so this purchase fails. The block was raised, yet
            // nothing blocks input afterwards and nothing is owned.
            Play(game, "tap ShopOpen", "tap BuySPLASH");
            Assert.True(raised);
            Assert.Null(game.Shown("blocked"));
            Assert.Equal("", game.Shown("owned"));
            // With Paid set, the same tap delivers SPLASH, releases the block and marks the item
            // SOLD OUT.
            UnityHost.Billing.Paid = true;
            Play(game, "tap BuySPLASH");
            Assert.Null(game.Shown("blocked"));
            Assert.Equal("SPLASH", game.Shown("owned"));
            Assert.Contains("SPLASH SOLD OUT", game.Shown("shop"));
        }
    }

    [Fact]
    public void RestoreHoldsTheLoadingBlockASecond()
    {
        using (Game game = new Game())
        {
            Play(game, ToUpgrade);
            // ShopRestore raises LoadingBlock for about a second.
            Play(game, "tap ShopOpen", "tap ShopRestore");
            // At 0.9 seconds the close is still blocked.
            Assert.StartsWith("blocked by LoadingBlock", game.Do("wait 0.9", "tap ShopClose"));
            // By 1.1 seconds the block is gone and the close is taken.
            Play(game, "wait 0.2", "tap ShopClose");
        }
    }

    [Fact]
    public void ScoreScreenRewardedVideoHomeAndRetry()
    {
        using (Game game = new Game())
        {
            Play(game, ToUpgrade);
            // KillRound earns coins, so the score screen shows a nonzero round amount, and the
            // video offer matches it.
            Play(game, KillRound);
            Assert.Equal("Score", game.Shown("screens"));
            string round = game.Shown("round coins text");
            Assert.NotEqual("0", round);
            Assert.Equal(round, game.Shown("ad coins text"));
            // A video closed before its end pays nothing and leaves the offer up.
            UnityHost.RewardedVideo.ClosedEarly = true;
            // No coins are paid, and ScoreAdCoin stays up for another try.
            Play(game, "tap ScoreAdCoin", "wait 1.5");
            UnityHost.RewardedVideo.ClosedEarly = false;
            Assert.Equal(round, game.Shown("coins"));
            Assert.True(Active("ScoreAdCoin"));
            // The reward arrives only after the video's 1.5 seconds, so coins are unchanged right
            // after the tap.
            Play(game, "tap ScoreAdCoin");
            Assert.Equal(round, game.Shown("coins"));
            Play(game, "wait 1.5");
            // Coins banked at game over plus the equal video reward make twice the round: 12
            // earned shows 24.
            Assert.Equal((2 * int.Parse(round)).ToString(), game.Shown("coins"));
            Assert.False(Active("ScoreAdCoin"));
            // The offer button gives way to ScoreAdCoinDone, so the reward is taken once per
            // round.
            Assert.True(Active("ScoreAdCoinDone"));
            Play(game, "tap ScoreRetry", "wait 1.5");
            Assert.Equal("Upgrade", game.Shown("screens"));
            Play(game, Round);
            // A new round brings the video offer back.
            Assert.True(Active("ScoreAdCoin"));
            Play(game, "tap ScoreHome", "wait 1");
            Assert.Equal("Main", game.Shown("screens"));
        }
    }

    [Fact]
    public void ProgressIsKeptAcrossRestarts()
    {
        using (Game game = new Game())
        {
            // GUIDE is owned and equipped in slot 1 before a coin-earning round, so every saved
            // field is non-default before the restart.
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            Play(game, ToUpgrade);
            Play(game, "tap EquipSlot1", "tap PlaneSlotGUIDE");
            Play(game, KillRound);
            int best = PlayerInfo.Instance.myData.bestScore;
            Assert.True(best > 0);
            string coins = game.Shown("coins");
            Assert.NotEqual("0", coins);
            game.Restart();
            // Main shows the saved best distance as the number followed by " M".
            Assert.Equal(best + " M", game.Shown("best text"));
            Assert.Equal(coins, game.Shown("coin text"));
            Assert.Equal("GUIDE", game.Shown("owned"));
            Assert.StartsWith("NONE_END, GUIDE, NONE_END", game.Shown("equipped"));
        }
    }

    [Fact]
    public void AdsRequestAnInterstitialAndShowTheBanner()
    {
        // Game is built inside Output so the ad lines printed during launch are captured; using
        // still disposes it.
        Game game = null;
        string launch = Output(() => game = new Game());
        using (game)
        {
            Assert.Contains("AdMob: interstitial loaded", launch);
            Assert.Contains("AdMob: banner shown at Bottom", launch);
        }
    }

    [Fact]
    public void DebugSettingsPopupSetsSpeedForceShotLifetimeAndReverse()
    {
        using (Game game = new Game())
        {
            Play(game, "tap SettingOpen");
            // The defaults end with a shot lifetime of 1.5 and reverse off.
            Assert.EndsWith("ShotLifeTime 1.5, reverse off", game.Shown("settings"));
            // Values are typed into the fields and reverse is toggled. Closing the popup keeps
            // them, as the reopened popup shows.
            Play(game, "type MaxSpeed 9", "type ForcePower 33", "type ShotLifeTime 3", "tap ReverseToggle", "tap SettingClose");
            Assert.DoesNotContain("TempSetting", game.Shown("popups"));
            Play(game, "tap SettingOpen");
            Assert.Equal("MaxSpeed 9, ForcePower 33, ShotLifeTime 3, reverse on", game.Shown("settings"));
            // Reversed, a finger left of the submarine pushes it right.
            Play(game, "tap SettingClose");
            Play(game, PlayTests.Round);
            // The finger is held at x 300 for half a second while reverse is on.
            Play(game, "down TouchPanel 300 1152", "wait 0.5");
            // The player starts a round at x 0.00, so passing 0.3 means it moved right.
            Assert.True(PlayTests.PlayerPos.x > 0.3f);
        }
    }
}

/// <summary>
/// The rules those jobs rest on: save and load, coin banking, equip rules, buying with coins, the store's paid paths.
/// </summary>
public class ScreenRuleTests
{
    /// <summary>
    /// Passes through to ScreenTests.Play, so these tests keep the same rule that every line must
    /// be taken.
    /// </summary>
    static void Play(Game game, params string[] lines)
    {
        ScreenTests.Play(game, lines);
    }

    [Fact]
    public void TutorialAndHowToPlayShowOnceAcrossRestarts()
    {
        using (Game game = new Game())
        {
            Play(game, ScreenTests.ToUpgrade);
            // HowToPlay appears on the first round, after which both it and the tutorial count as
            // seen.
            Play(game, "tap UpgradePlay", "wait 1");
            Assert.Equal("HowToPlay", game.Shown("popups"));
            game.Restart();
            Play(game, ScreenTests.ToUpgrade);
            // After the relaunch, neither the tutorial on Upgrade nor HowToPlay in the round
            // returns, so both seen flags are saved.
            Assert.Equal("", game.Shown("popups"));
            Play(game, "tap UpgradePlay", "wait 1");
            Assert.Equal("", game.Shown("popups"));
        }
    }

    [Fact]
    public void RateCountAndSeenFlagSurviveRestarts()
    {
        using (Game game = new Game())
        {
            Play(game, ScreenTests.ToUpgrade);
            Play(game, ScreenTests.Round);
            Play(game, "tap ScoreRetry", "wait 1.5");
            Play(game, ScreenTests.Round);
            // Two rounds played and then a restart show no popup yet, so the start count is
            // carried in the save.
            game.Restart();
            Assert.Equal("", game.Shown("popups"));
            Play(game, ScreenTests.ToUpgrade);
            Play(game, ScreenTests.Round);
            game.Restart();
            // After a third round, the popup appears at launch.
            Assert.Equal("RatePopup", game.Shown("popups"));
            // Tapping rate marks the popup seen, so the next launch shows none.
            Play(game, "tap RatePopupRate", "wait 0.5");
            game.Restart();
            Assert.Equal("", game.Shown("popups"));
        }
    }

    [Fact]
    public void RoundCoinsAreBankedAtGameOverAndDoubledWithCoinX2()
    {
        using (Game game = new Game())
        {
            UnityHost.Billing.Paid = true;
            Play(game, ScreenTests.ToUpgrade);
            // With Paid set, BuyCoinx2 marks Coinx2Bought without the package that also holds it.
            Play(game, "tap ShopOpen", "tap BuyCoinx2");
            Assert.Contains("Coinx2Bought", game.Shown("shop"));
            Assert.DoesNotContain("Package01Bought", game.Shown("shop"));
            Play(game, "tap ShopClose", "wait 0.3");
            Play(game, "tap UpgradePlay", "wait 1", "down TouchPanel 713 1700", "wait 6", "up");
            // Mid-round, gameGetCoin already counts the round's coins while the banked total is
            // still 0.
            int round = GameManager.Instance.gameGetCoin;
            Assert.True(round > 0);
            Assert.Equal("0", game.Shown("coins"));
            Play(game, "key A", "wait 5");
            // Game over banks the round doubled: a round of 7 shows and banks 14.
            Assert.Equal((2 * round).ToString(), game.Shown("round coins text"));
            Assert.Equal((2 * round).ToString(), game.Shown("coins"));
            Play(game, "tap ScoreAdCoin", "wait 1.5");
            // The video pays the shown round amount once more, so 14 banked becomes 28, four times
            // the raw round.
            Assert.Equal((4 * round).ToString(), game.Shown("coins"));
        }
    }

    [Fact]
    public void MusicSwitchedOffStaysOffThroughARewardedVideo()
    {
        using (Game game = new Game())
        {
            Play(game, "tap MusicOff");
            Play(game, ScreenTests.ToUpgrade);
            Play(game, ScreenTests.Round);
            // The video plays with music switched off. It must be the one that ends in
            // ScoreAdCoinDone, so it ran to the end.
            Play(game, "tap ScoreAdCoin", "wait 1.5");
            Assert.True(ScreenTests.Active("ScoreAdCoinDone"));
            // Once the video is over, background music stays silent because the switch is still
            // off.
            Assert.False(AudioManager.Instance.bgmSource.isPlaying);
        }
    }

    [Fact]
    public void AnUnownedPlaneCannotBeEquipped()
    {
        using (Game game = new Game())
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            Play(game, ScreenTests.ToUpgrade);
            Play(game, "tap EquipSlot0");
            // V is not owned, so its tile refuses the tap while slot 0 is being filled.
            Assert.Equal("button PlaneSlotV did not click\n", game.Do("tap PlaneSlotV"));
            // The slot-0 pick is cancelled, then V is dragged onto slot 0; all slots stay empty,
            // so dragging is refused too.
            Play(game, "tap EquipCancel0", "down PlaneSlotV 200 510", "drag 135 1150", "wait 0.1", "up");
            Assert.StartsWith("NONE_END, NONE_END, NONE_END", game.Shown("equipped"));
        }
    }

    [Fact]
    public void TheRoundFliesTheEquippedPlanes()
    {
        using (Game game = new Game())
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.SPLASH);
            Play(game, ScreenTests.ToUpgrade);
            // SPLASH goes into slot 1 and GUIDE into slot 2, tapped in the opposite order from
            // their slots.
            Play(game, "tap EquipSlot2", "tap PlaneSlotGUIDE", "tap EquipSlot1", "tap PlaneSlotSPLASH");
            Play(game, "tap UpgradePlay", "wait 1");
            // The round shows SPLASH as its plane, only icon 1 is active, and the submarine
            // carries two selected cannons.
            Assert.Equal("SPLASH", game.Shown("plane"));
            Assert.True(ScreenTests.Active("PlaneIcon1"));
            Assert.False(ScreenTests.Active("PlaneIcon2"));
            Assert.Equal(2, Submarine.Instance.selectedCannon.Count);
        }
    }

    [Fact]
    public void APlaneIsRefusedBelowItsPrice()
    {
        using (Game game = new Game())
        {
            // 999 coins is below the price, so PlaneBuy takes nothing: nothing is owned and coins
            // stay at 999.
            PlayerInfo.Instance.AddCoin(999, false);
            Play(game, ScreenTests.ToUpgrade);
            Play(game, "tap PlaneSlotV", "tap PlaneBuy");
            Assert.Equal("", game.Shown("owned"));
            Assert.Equal("999", game.Shown("coins"));
        }
    }

    [Fact]
    public void PaidPlanesAreEachDelivered()
    {
        using (Game game = new Game())
        {
            UnityHost.Billing.Paid = true;
            Play(game, ScreenTests.ToUpgrade);
            Play(game, "tap ShopOpen");
            // Planes are bought one at a time, and each is checked against the owned list split on
            // spaces right after its tap.
            foreach (string plane in new[] { "SPLASH", "SHIELD", "GUIDE", "RUSH", "BARRIER", "SATELLITE", "STRAIGHT", "THUNDER" })
            {
                Play(game, "tap Buy" + plane);
                Assert.Contains(plane, game.Shown("owned").Split(' '));
            }
            // The owned list comes out in its own fixed order, not in buying order.
            Assert.Equal("SPLASH GUIDE STRAIGHT RUSH SHIELD BARRIER SATELLITE THUNDER", game.Shown("owned"));
        }
    }

    [Fact]
    public void PaidNoAdsHidesTheBannerAndTheMainButtonForGood()
    {
        using (Game game = new Game())
        {
            UnityHost.Billing.Paid = true;
            // A paid NoADS tap prints a banner-hidden line and removes the button.
            Assert.Contains("AdMob: banner hidden", ScreenTests.Output(() => Play(game, "tap NoADS")));
            Assert.False(ScreenTests.Active("NoADS"));
            // The relaunch shows no banner and no NoADS button, so the flag is saved.
            string launch = ScreenTests.Output(game.Restart);
            Assert.DoesNotContain("banner shown", launch);
            Assert.False(ScreenTests.Active("NoADS"));
        }
    }

    [Fact]
    public void TheLockedSlotOpensTheSlotUnlockPopupAndAPaidUnlockOpensTheFourthSlot()
    {
        using (Game game = new Game())
        {
            PlayerInfo.Instance.GetSubCannon(ESUBCANNON.GUIDE);
            Play(game, ScreenTests.ToUpgrade);
            // Only three slots are usable at first.
            Assert.False(ScreenTests.Active("EquipSlot3"));
            // Tapping the locked slot opens the unlock popup instead of a plane pick.
            Play(game, "tap EquipSlotLocked", "wait 0.3");
            Assert.Contains("SlotUnlockPopup", game.Shown("popups"));
            UnityHost.Billing.Paid = true;
            // With Paid set, buying shows SlotUnlockBought inside the popup.
            Play(game, "tap SlotUnlockBuy");
            Assert.True(ScreenTests.Active("SlotUnlockBought"));
            Play(game, "tap SlotUnlockClose", "wait 0.4");
            Assert.DoesNotContain("SlotUnlockPopup", game.Shown("popups"));
            // After closing, the locked cover is gone and slot 3 takes GUIDE.
            Assert.False(ScreenTests.Active("EquipSlotLocked"));
            Play(game, "tap EquipSlot3", "tap PlaneSlotGUIDE", "tap ShopOpen");
            // The shop marks SlotBought without Package02Bought, so the slot is tracked apart from
            // the package.
            Assert.Contains("SlotBought", game.Shown("shop"));
            Assert.DoesNotContain("Package02Bought", game.Shown("shop"));
            game.Restart();
            // The fourth slot keeps GUIDE after the relaunch while the fifth stays locked.
            Assert.Equal("NONE_END, NONE_END, NONE_END, GUIDE, locked NONE_END", game.Shown("equipped"));
        }
    }

    [Fact]
    public void PaidPackagesDeliverTheirContents()
    {
        using (Game game = new Game())
        {
            UnityHost.Billing.Paid = true;
            Play(game, ScreenTests.ToUpgrade);
            Play(game, "tap ShopOpen", "tap BuyPackage01");
            // Package01 sets isRemoveAds and also marks Coinx2Bought.
            Assert.True(PlayerInfo.Instance.myData.isRemoveAds);
            // The shop text is split on comma-space and only the entries ending in Bought are
            // kept, so prices and SOLD OUT entries are left out of the comparison.
            Assert.Equal("Coinx2Bought, Package01Bought", string.Join(", ", game.Shown("shop").Split(", ").Where(s => s.EndsWith("Bought"))));
            Play(game, "tap BuyPackage02");
            // Package02 delivers all eight planes at once and marks SlotBought next to its own
            // entry.
            Assert.Equal("SPLASH GUIDE STRAIGHT RUSH SHIELD BARRIER SATELLITE THUNDER", game.Shown("owned"));
            Assert.Equal("Coinx2Bought, SlotBought, Package01Bought, Package02Bought", string.Join(", ", game.Shown("shop").Split(", ").Where(s => s.EndsWith("Bought"))));
        }
    }
}
