/*
 * Drives the game through a Host that takes typed commands (press, drag, click, wait, key, scroll,
 * show) and checks the text the game prints. The constructor points Console output at a
 * StringWriter. Run clears that buffer, feeds its commands in order and returns only what they
 * printed, so each assertion sees its own step alone. The shared command arrays walk from the main
 * menu into the level menus and levels, and tests extend them with Concat. Count tallies literal
 * occurrences and is used where the number of lines or ads matters.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Each test plays through the console host as a player types at it; the host's scenes and prefs are process-wide.
public class GameTests {
    static readonly string[] ToLevelMenu = { "press Play", "wait 1" };
    /// <summary>
    /// Static initializers run in textual order, so each path must stay below the one it extends;
    /// moved above it, Concat would receive null and throw.
    /// </summary>
    static readonly string[] ToLevel1 = ToLevelMenu.Concat(new[] { "press 1-1", "wait 1" }).ToArray();
    /// <summary>
    /// Wins 1-1 with its single drag, waits three seconds for the completion to settle, then
    /// presses Next to reach 1-2.
    /// </summary>
    static readonly string[] ToLevel2 = ToLevel1.Concat(new[] { "drag A B", "wait 3", "press Next", "wait 1" }).ToArray();
    /// <summary>
    /// Choosing Realistic before 1-1 plays the realistic variant, which later tests expect to save
    /// Type=2 and load scenes named Levelr.
    /// </summary>
    static readonly string[] ToLevelr1 = ToLevelMenu.Concat(new[] { "press Realistic", "wait 1", "press 1-1", "wait 1" }).ToArray();

    /// <summary>
    /// Also captures lines written by code other than Host.Run, such as the ad's Console.WriteLine
    /// and shop messages.
    /// </summary>
    StringWriter output = new StringWriter();
    Host host;

    public GameTests() {
        // xUnit builds a new instance for each test, so every test redirects Console afresh before
        // a new Host exists and can print.
        System.Console.SetOut(output);
        host = new Host();
    }

    string Run(params string[] commands) {
        // The buffer is cleared rather than replaced because Console stays bound to this writer
        // instance.
        output.GetStringBuilder().Clear();
        foreach (string command in commands) host.Run(command);
        return output.ToString();
    }

    /// <summary>
    /// Escaping is needed because parts such as "Line(Clone)" contain regex metacharacters;
    /// unescaped, that part would match "LineClone" instead.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    [Fact]
    public void MainMenuOpensLevelMenuAndSideMenuAndQuitsOnEscape() {
        string shown = Run("press Menu", "show");
        Assert.Contains("Canvas/Gameplay: clip Highlighted", shown);
        Assert.Contains("Canvas/MenuPanel: clip Pressed", shown);
        Assert.Contains("Canvas/MenuPanel: clip Highlighted", Run("press MenuClose", "show"));
        shown = Run("press Play", "show");
        // Right after the press the scene is still Menu with the fader running; the level menu
        // appears only after the one-second wait.
        Assert.Contains("scene: Menu", shown);
        Assert.Contains("Canvas/Fader: clip FadeOut", shown);
        Assert.Contains("Canvas/Gameplay/Play: clip Pressed", shown);
        Assert.Contains("scene: LevelMenu", Run("wait 1", "show"));
        // Escape on the main menu keeps the Menu scene and sets the player's quit flag.
        Run("press Back", "wait 1", "key escape");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Player.quit);
    }

    [Fact]
    public void MusicLoopsAndItsButtonTurnsItOffAndOnAndIsKept() {
        Assert.Contains("Canvas/Music: music playing loop", Run("show"));
        string shown = Run("press Music", "show");
        Assert.Contains("Canvas/Music: music paused loop", shown);
        Assert.Contains("Canvas/Gameplay/MusicButton: sprite MusicOff, clip TurnOff", shown);
        // Leaving and returning to the main menu stops the music but keeps the MusicOff button
        // state.
        shown = Run(ToLevelMenu.Concat(new[] { "press Back", "wait 1", "show" }).ToArray());
        Assert.Contains("Canvas/Music: music stopped", shown);
        Assert.Contains("Canvas/Gameplay/MusicButton: sprite MusicOff, clip TurnOff", shown);
        Assert.Contains("Canvas/Music: music playing", Run("press Music", "show"));
    }

    [Fact]
    public void LevelMenuShowsCountsAndMarksLevels() {
        // Escape inside a level returns to the level menu once the wait lets the scene load.
        string shown = Run(ToLevel1.Concat(new[] { "drag A B", "wait 3", "key escape", "wait 1", "show" }).ToArray());
        Assert.Contains("scene: LevelMenu", shown);
        Assert.Contains("Canvas/SimpleCount: text \"1\"", shown);
        Assert.Contains("Canvas/RealCount: text \"0\"", shown);
        Assert.Contains("Set1/1-1/Image: sprite StarFilled", shown);
        Assert.Contains("Set1/1-2/Image: sprite StarEmpty", shown);
        Assert.Contains("Set2/2-1/Image: sprite StarLocked", shown);
    }

    [Fact]
    public void LockShowsStarsNeededAndOpensOnceEnoughAreWon() {
        // With no stars won, Set2's lock shows 2.
        Assert.Contains("Set2/Lock/Count: text \"2\"", Run(ToLevelMenu.Concat(new[] { "show" }).ToArray()));
        // Skip(2) drops the menu steps because the previous Run already ended in the level menu;
        // the three drags then win 1-2.
        string shown = Run(ToLevel2.Skip(2).Concat(new[] { "drag B C", "drag A B", "drag E C", "wait 3", "key escape", "wait 1", "show" }).ToArray());
        Assert.Contains("pref SimpleCount=2", shown);
        Assert.DoesNotContain("Set2/Lock/Count", shown);
        Assert.Contains("Set2/2-1/Image: sprite StarEmpty", shown);
        // Level 2-1 loads scene Level3, so scene numbers run on across sets.
        Assert.Contains("scene: Level3", Run("press 2-1", "wait 1", "show"));
    }

    [Fact]
    public void StartingALevelSpinsAndSavesItAndALockedOneStays() {
        // A locked level stays on the level menu and only plays its Unavaliable clip.
        string shown = Run(ToLevelMenu.Concat(new[] { "press 1-2", "wait 1", "show" }).ToArray());
        Assert.Contains("scene: LevelMenu", shown);
        Assert.Contains("Set1/1-2/Image: sprite StarLocked, clip Unavaliable", shown);
        // Prefs are written as soon as the level is pressed, before its scene has loaded.
        shown = Run("press 1-1", "show");
        Assert.Contains("Set1/1-1/Image: sprite StarEmpty, clip StartSpin", shown);
        Assert.Contains("pref CurrentLevel=1-1", shown);
        Assert.Contains("pref Type=1", shown);
        Assert.Contains("scene: Level1", Run("wait 1", "show"));
    }

    [Fact]
    public void LevelNameIsShownInTheLevel() {
        Assert.Contains("Canvas/LevelText: text \"1-1\"", Run(ToLevel1.Concat(new[] { "show" }).ToArray()));
    }

    [Fact]
    public void PlayingLevel1ToTheEndCompletesIt() {
        // Winning shows exactly one interstitial, and Avaliable holds the level names joined with
        // no separator.
        string shown = Run(ToLevel1.Concat(new[] { "drag A B", "wait 3", "show" }).ToArray());
        Assert.Contains("Canvas/Gameplay/B/Slot1: sprite Filled", shown);
        Assert.Contains("Canvas/LevelComplete: clip Pressed", shown);
        Assert.Contains("Connectall/Star1: sprite StarFilled", shown);
        Assert.Contains("pref SimpleCount=1", shown);
        Assert.Contains("pref Completed=1-1", shown);
        Assert.Contains("pref Avaliable=1-11-2", shown);
        Assert.Equal(1, Count(shown, "Interstitial ad shown"));
    }

    [Fact]
    public void RealisticLevelIsWonWithItsPairsOnItsOwnCount() {
        // Realistic 1-1 is won by pairing A with C and B with D.
        string shown = Run(ToLevelr1.Concat(new[] { "drag A C", "drag B D", "wait 3", "key escape", "wait 1", "show" }).ToArray());
        Assert.Contains("scene: LevelRealisticMenu", shown);
        Assert.Contains("Canvas/RealCount: text \"1\"", shown);
        Assert.Contains("Canvas/SimpleCount: text \"0\"", shown);
        Assert.Contains("pref Completedr=1-1", shown);
        Assert.Contains("Set1/1-2/Image: sprite StarEmpty", shown);
        Assert.Contains("pref Type=2", shown);
    }

    [Fact]
    public void RealisticLevelWithEveryStarFullButAWrongPairIsNotWon() {
        // Every slot is filled but with the pairs swapped, so no completion clip plays and
        // RealCount is never printed.
        string shown = Run(ToLevelr1.Concat(new[] { "drag A D", "drag B C", "wait 3", "show" }).ToArray());
        Assert.Contains("Canvas/Gameplay/C/Slot1: sprite Filled", shown);
        Assert.Contains("Canvas/Gameplay/D/Slot1: sprite Filled", shown);
        Assert.DoesNotContain("LevelComplete: clip", shown);
        Assert.DoesNotContain("RealCount", shown);
    }

    [Fact]
    public void LevelWonTwiceCountsOnce() {
        // Reloading and winning 1-1 again must not raise the count or append to Completed.
        string shown = Run(ToLevel1.Concat(new[] { "drag A B", "wait 3", "press Reload", "wait 1", "drag A B", "wait 3", "show" }).ToArray());
        Assert.Contains("Canvas/LevelComplete: clip Pressed", shown);
        Assert.Contains("pref SimpleCount=1", shown);
        // The trailing newline proves nothing was appended after "1-1".
        Assert.Contains("pref Completed=1-1\n", shown);
    }

    [Fact]
    public void PointsFlowDownTheChainAndRemovingALineGivesThemBack() {
        Run(ToLevel2);
        // Linking B to C before A to B still carries A's point on through B into C's second slot.
        string shown = Run("drag B C", "drag A B", "show");
        Assert.Contains("B/Slot2: sprite Filled", shown);
        Assert.Contains("C/Slot2: sprite Filled", shown);
        Assert.Contains("C/Slot3: sprite Empty", shown);
        Assert.Contains("B/Dot1: sprite Unavaliable", shown);
        // After the click no line clone remains and C's first slot is empty, so the chain
        // downstream of the removed line is undone too.
        shown = Run("click -100 0", "wait 1", "show");
        Assert.Contains("A/Dot1: sprite Avaliable", shown);
        Assert.Contains("B/Slot2: sprite Empty", shown);
        Assert.Contains("B/Dot1: sprite Avaliable", shown);
        Assert.Contains("C/Slot1: sprite Empty", shown);
        Assert.DoesNotContain("Line(Clone)", shown);
    }

    [Fact]
    public void FullUndraggableBackAndCrossingLinesAreRefused() {
        Run(ToLevel2);
        // Five drag attempts are made; exactly one line at full width survives.
        string shown = Run("drag E A", "drag D C", "drag B C", "drag C B", "drag A C", "wait 1", "show");
        Assert.Equal(1, Count(shown, "Line(Clone): width 100"));
        Assert.Equal(1, Count(shown, "Line(Clone)"));
        Assert.Contains("E/Dot1: sprite Avaliable", shown);
        Assert.Contains("A/Dot1: sprite Avaliable", shown);
        Assert.Contains("B/Slot2: sprite Empty", shown);
        Assert.Contains("C/Slot2: sprite Empty", shown);
        Assert.Contains("C/Dot1: sprite Avaliable", shown);
    }

    [Fact]
    public void HintShowsThePairsAndHidesThePlayersLinesUntilHidden() {
        Run(ToLevel2);
        // While the hint is on, slot sprites are hidden and four line clones exist, two of which
        // are caught at widths 0 and 50 after one second.
        string shown = Run("drag B C", "press Hint", "wait 1", "show");
        Assert.Contains("Canvas/Hint: clip Pressed", shown);
        Assert.DoesNotContain("Slot", shown);
        Assert.Equal(4, Count(shown, "Line(Clone)"));
        Assert.Equal(1, Count(shown, "Line(Clone): width 0"));
        Assert.Equal(1, Count(shown, "Line(Clone): width 50"));
        // Turning the hint off restores the player's line at full width and its filled slot.
        shown = Run("press HintOff", "wait 1", "show");
        Assert.Contains("C/Slot1: sprite Filled", shown);
        Assert.Equal(1, Count(shown, "Line(Clone)"));
        Assert.Contains("Line(Clone): width 100", shown);
    }

    [Fact]
    public void LinesDrawnOrRemovedUnderTheHintOrHintedAgainWhileGrowingGetTheirLengthsBack() {
        Run(ToLevel2);
        // Lines removed or drawn while the hint is up still end at width 100 once it is hidden.
        string shown = Run("drag E C", "drag B C", "press Hint", "click 200 75", "drag A B", "wait 1", "press HintOff", "wait 1", "show");
        Assert.Equal(2, Count(shown, "Line(Clone)"));
        Assert.Equal(2, Count(shown, "Line(Clone): width 100"));
        // Turning the hint back on 0.2 seconds into a line's regrowth must still let it reach
        // width 150.
        shown = Run("press Reload", "wait 1", "drag E B", "press Hint", "wait 1", "press HintOff", "wait 0.2", "press Hint", "wait 1", "press HintOff", "wait 2", "show");
        Assert.Contains("Line(Clone): width 150", shown);
    }

    [Fact]
    public void InALevelSideMenuReloadAndBackWork() {
        Run(ToLevel1);
        string shown = Run("press Menu", "show");
        Assert.Contains("Canvas/Gameplay: clip Highlighted", shown);
        Assert.Contains("Canvas/MenuPanel: clip Pressed", shown);
        Assert.Contains("Canvas/MenuPanel: clip Highlighted", Run("press MenuClose", "show"));
        Assert.Contains("Canvas/Fader: clip FadeOut", Run("drag A B", "press Reload", "show"));
        shown = Run("wait 1", "show");
        Assert.Contains("Canvas/Gameplay/B/Slot1: sprite Empty", shown);
        Assert.Contains("scene: LevelMenu", Run("press Back", "wait 1", "show"));
    }

    [Fact]
    public void NextLoadsTheNextLevelAndEscapeGoesBackToTheLevelsMenu() {
        string shown = Run(ToLevel2.Concat(new[] { "show" }).ToArray());
        Assert.Contains("scene: Level2", shown);
        Assert.Contains("Canvas/LevelText: text \"1-2\"", shown);
        Assert.Contains("scene: LevelMenu", Run("key escape", "wait 1", "show"));
        shown = Run("press Realistic", "wait 1", "press 1-1", "wait 1", "drag A C", "drag B D", "wait 3", "press Next", "wait 1", "show");
        Assert.Contains("scene: Levelr2", shown);
        Assert.Contains("pref CurrentLevel=1-2", shown);
        Assert.Contains("scene: LevelRealisticMenu", Run("key escape", "wait 1", "show"));
    }

    [Fact]
    public void LevelMenuKeepsItsScrollPosition() {
        // The level menu's scroll offset survives leaving it and coming back.
        string shown = Run(ToLevelMenu.Concat(new[] { "scroll -300", "press Back", "wait 1", "press Play", "wait 1", "show" }).ToArray());
        Assert.Contains("scene: LevelMenu", shown);
        Assert.Contains("Canvas/Panel: offset -300", shown);
    }

    [Fact]
    public void ShopShowsCountsSendsPurchasesToTheStoreAndGoesHome() {
        // On this platform the store declines purchases and restore is unsupported, so no count
        // pref is written.
        string shown = Run("press Shop", "wait 1", "press 10realstars", "press noads", "press Restore", "show");
        Assert.Contains("scene: Shop", shown);
        Assert.Contains("Canvas/SimpleText: text \"0\"", shown);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '10realstars', PurchaseFailureReason: PaymentDeclined", shown);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'noads'", shown);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", shown);
        Assert.DoesNotContain("Count=", shown);
        Assert.Contains("scene: Menu", Run("press Home", "wait 1", "show"));
    }

    [Fact]
    public void ConfirmedPurchasesCreditStarsAndRemoveAds() {
        Run("press Shop", "wait 1");
        // Calling ProcessPurchase directly credits items without going through the store; Single
        // throws unless exactly one child is named Shop.
        ShopControllers shop = Player.roots[0].transform.Cast<Transform>().Single(t => t.name == "Shop").GetComponent<ShopControllers>();
        foreach (string id in new[] { "5simplestars", "10realstars", "noads", "50gold" })
            shop.ProcessPurchase(new PurchaseEventArgs(new Product(id, ProductType.Consumable)));
        // Read straight from the buffer because these calls ran outside Run.
        Assert.Contains("ProcessPurchase: FAIL. Unrecognized product: '50gold'", output.ToString());
        string shown = Run("show");
        Assert.Contains("Canvas/SimpleText: text \"5\"", shown);
        Assert.Contains("Canvas/RealText: text \"10\"", shown);
        Assert.Contains("pref Ads=0", shown);
        // With Ads=0, winning a level shows no interstitial.
        Assert.DoesNotContain("Interstitial", Run(new[] { "press Home", "wait 1" }.Concat(ToLevel1).Concat(new[] { "drag A B", "wait 3" }).ToArray()));
    }

    [Fact]
    public void DecorativeStarSpins() {
        // After one second the spinner's star is at rotation 31.
        Assert.Contains("Canvas/Spinner/Star: sprite Star, rotation 31", Run("wait 1", "show"));
    }
}
