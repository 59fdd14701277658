// Each test plays the example's scene as a player does: presses, taps and waits, then reads what
// the scripts hold and what the stand-in renderer printed. The engine stand-in is one static
// world, so the tests run one at a time, each with its own PlayerPrefs file and a seeded Random.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for every test, so the constructor's fresh prefs file, ad flags and
/// scene are set up again each time; the assembly attribute above keeps them from running side by
/// side over the shared static engine.
/// </summary>
public class GameTests
{
    const int HeadsSeed = 2; // the first coin toss after Random.InitState(2) comes up 1
    const int OneStandsSeed = 1; // on level 0 the runners' first run knocks down two of the characters
    const int LastHitTwiceSeed = 0; // on level 0 two hands knock down the last character in one frame
    /// <summary>
    /// Captures all console output; Count and the Contains checks search this buffer for printed
    /// lines such as "Banner: shown".
    /// </summary>
    readonly StringWriter screen = new();
    GameManagerrs game;
    /// <summary>
    /// Read through properties instead of being cached, so each access follows the scene built by
    /// the latest Launch.
    /// </summary>
    Shop shop => Shop.inst;
    BlowThrow blow => game.blowThrow;

    public GameTests()
    {
        // A new temporary file per test keeps saved money, skins and level from leaking between
        // tests, while a relaunch within one test reuses it, which is how
        // BuyingASkinKeepsItAcrossStarts sees its purchase again.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        (MobileAds.NoFill, MobileAds.ShowFails) = (false, false);
        // Set before the first Launch so the first scene's printed lines are captured too.
        Console.SetOut(screen);
        Launch();
    }

    void Launch()
    {
        // Clearing first means every check reads only what the latest scene printed, not output
        // from before a relaunch.
        screen.GetStringBuilder().Clear();
        // A fixed seed before Build makes the scene's random choices repeat; tests wanting another
        // outcome reseed after Launch and before Play.
        UnityEngine.Random.InitState(7);
        game = Scene.Build();
        // Advances the new scene by 0.02 s so it has updated before the test reads or taps it.
        Engine.Run(0.02f);
    }

    /// <summary>
    /// Patterns are regular expressions, so a literal "(Clone)" needs its parentheses escaped, as
    /// the callers do.
    /// </summary>
    int Count(string pattern) => Regex.Matches(screen.ToString(), pattern).Count;

    /// <summary>
    /// Looks up a non-public instance field by name; a wrong name leaves GetField with null and the
    /// call throws NullReferenceException, and a wrong T throws InvalidCastException.
    /// </summary>
    static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    /// <summary>
    /// The private list of placed bombs; its count is how the tests tell whether a tap dropped a
    /// bomb.
    /// </summary>
    List<GameObject> Bombs => Field<List<GameObject>>(blow, "bombsplaced");

    void Play()
    {
        game.ActiveGame();
        // 1.2 s passes the point where taps open: PlayRunsTheRunners shows a tap at 0.9 s drops
        // nothing and one at 1.1 s drops one.
        Engine.Run(1.2f);
    }

    /// <summary>Plays the second and last level, with a bomb in the left group's path only.</summary>
    void PlayTheLastLevel()
    {
        // Saved before Launch so the rebuilt scene loads level 1.
        PlayerPrefs.SetInt("Level", 1);
        Launch();
        Play();
        Engine.Tap(290, 1160);
    }

    /// <summary>Plays the first level and taps a bomb into the runners' path: victory 3 s later.</summary>
    void Win()
    {
        Play();
        Engine.Tap(540, 800);
        // Three seconds reach the victory; callers wait 4 s more before the reward screen is up.
        Engine.Run(3);
    }

    void AssertStanding(string character)
    {
        var standing = Field<GameObject[]>(game.playersIn, "characters");
        Assert.All(standing, c => Assert.Equal(character + "(Clone)", c.name));
        // Sequences are compared in order, so character i must stand exactly on place i.
        Assert.Equal(game.playersIn.places.Select(p => p.position), standing.Select(c => c.transform.position));
    }

    [Fact]
    public void LaunchLoadsTheSavedGameAndBuildsItsLevel()
    {
        // A saved game with 30 money, character 2, skin 2 owned and level 1, all of which Launch
        // must load instead of the defaults.
        foreach (var (key, value) in new[] { ("Money", 30), ("CharNo", 2), ("Skin2", 1), ("Level", 1) })
            PlayerPrefs.SetInt(key, value);
        Launch();
        Assert.Equal((30, 2, 1), (shop.Money, shop.Charaterint, shop.Skin[2]));
        Assert.Equal("Sold", shop.requiredDollarTexts[2].text);
        AssertStanding("Character2");
        Assert.Contains("Level1(Clone): created", screen.ToString());
        Assert.Equal(game.Levels[1].BackGround, game.Background.color);
        // Level 1 shows three bomb icons, matching the rule in TheBombPanelFitsTheMines that
        // active icons equal NumberOfbombs.
        Assert.Equal(3, blow.bombrect.Count(icon => icon.gameObject.activeSelf));
        Assert.Equal(2, game.runners.Count);
        Assert.Contains("Banner: shown", screen.ToString());
    }

    [Fact]
    public void TheShopOpensAndCloses()
    {
        game.ActiveShop();
        Assert.Equal((true, false, false), (game.Shop.activeSelf, game.MainScreen.activeSelf, game.cameramain.activeSelf));
        game.ActiveMain();
        Assert.Equal((false, true, true), (game.Shop.activeSelf, game.MainScreen.activeSelf, game.cameramain.activeSelf));
    }

    [Fact]
    public void BuyingASkinKeepsItAcrossStarts()
    {
        // Skin 1 costs 40, as its price text reads in TooLittleMoneyBuysNothing, so 50 leaves 10.
        shop.IncreaseMoney(50);
        shop.Skin1();
        Assert.Equal((10, 1, "Sold"), (shop.Money, shop.Charaterint, shop.requiredDollarTexts[1].text));
        AssertStanding("Character1");
        // The relaunch reuses this test's prefs file, so money, ownership and the chosen character
        // come back from storage.
        Launch();
        Assert.Equal((10, 1, 1, "Sold"), (shop.Money, shop.Charaterint, shop.Skin[1], shop.requiredDollarTexts[1].text));
        AssertStanding("Character1");
    }

    [Fact]
    public void AnOwnedSkinAndSkin0AreChosenWithoutPaying()
    {
        shop.IncreaseMoney(50);
        shop.Skin1();
        // Skin 0 and the already owned skin 1 cost nothing: money stays at 10 through both
        // choices, and the choice is saved as CharNo.
        shop.Skin0();
        Assert.Equal((10, 0), (shop.Money, shop.Charaterint));
        AssertStanding("Character0");
        shop.Skin1();
        Assert.Equal((10, 1, 1), (shop.Money, shop.Charaterint, PlayerPrefs.GetInt("CharNo")));
        AssertStanding("Character1");
    }

    [Fact]
    public void TooLittleMoneyBuysNothing()
    {
        shop.IncreaseMoney(30);
        shop.Skin1();
        // 30 is under the 40 price, so money, character, price text and the saved Skin1 flag all
        // stay unchanged.
        Assert.Equal((30, 0, "40", 0), (shop.Money, shop.Charaterint, shop.requiredDollarTexts[1].text, PlayerPrefs.GetInt("Skin1")));
    }

    [Theory, InlineData(3), InlineData(4)] // the Inspector may size the arrays past numberof
    public void PlayRunsTheRunnersAtTheSpotsAndOpensTapsAfterASecond(int slots)
    {
        (game.runners[0].Runner, game.runners[0].navmeshes) = (new GameObject[slots], new UnityEngine.AI.NavMeshAgent[slots]);
        // ActiveGame directly instead of Play, so this tap lands before taps open.
        game.ActiveGame();
        Engine.Tap(540, 800);
        // At 0.9 s the first second has not passed, so the tap before it dropped nothing.
        Engine.Run(0.9f);
        Assert.Empty(Bombs);
        // Only the first three agents are checked; each one's remaining distance must equal its
        // straight distance to some spot within 1e-3, showing it heads for a spot.
        foreach (var agent in game.runners[0].navmeshes.Take(3))
            Assert.Contains(game.playersIn.places, spot => Math.Abs((spot.position - agent.transform.position).magnitude - agent.remainingDistance) < 1e-3);
        Assert.True(game.runners[0].transform.GetChild(0).position.z < 7);
        // Starting play loads both the interstitial and the rewarded ad.
        Assert.True(Field<InterstitialAd>(game.aDManager, "interstitial").IsLoaded());
        Assert.True(Field<RewardedAd>(game.aDManager, "rewardedAd").IsLoaded());
        Engine.Run(0.2f);
        Engine.Tap(540, 800);
        Engine.Run(0.1f);
        // At 1.1 s taps are open and this tap drops exactly one bomb; the early tap was not kept
        // for later.
        Assert.Single(Bombs);
    }

    [Fact]
    public void ATapDropsABombUnderItAndGreysAnIcon()
    {
        Play();
        Engine.Tap(640, 760);
        Engine.Run(0.1f);
        // The exact position pins where a tap at this screen point puts its bomb.
        Assert.Equal(new Vector3(1, 0.26f, -2), Assert.Single(Bombs).transform.position);
        Assert.Equal((1, 1), (blow.NumberOfbombs, game.bombthrowned));
        // After one bomb the first icon stays white and the second turns grey.
        Assert.Equal(new[] { blow.WhilteColor, blow.changecolor }, blow.bombUI.Take(2).Select(icon => icon.color));
    }

    [Fact]
    public void EachTouchDropsOneBombUntilTheMinesAreUsedThenTheRoundIsLost()
    {
        UnityEngine.Random.InitState(OneStandsSeed);
        Play();
        // Three touches with only two mines: the third drops nothing.
        foreach (var (x, y) in new[] { (140, 960), (940, 960), (540, 1400) }) Engine.Tap(x, y); // both mines off the runners' path
        Engine.Run(0.2f);
        Assert.Equal(2, Bombs.Count);
        Assert.Equal((0, 0), (blow.NumberOfbombs, game.bombthrowned));
        Engine.Run(3);
        // Running out of mines with one character still standing ends the round as lost and turns
        // taps off.
        Assert.Equal((true, false, 1), (game.RetyScreen.activeSelf, blow.Active, game.CharaterLeft));
        game.ActiveGameByTry();
        Engine.Run(1.2f);
        // The retry reopens taps after the same 1.2 s wait as Play.
        Assert.Equal((false, true), (game.RetyScreen.activeSelf, blow.Active));
    }

    [Theory, InlineData(1), InlineData(2), InlineData(3), InlineData(4)]
    public void TheBombPanelFitsTheMines(int mines)
    {
        blow.NumberOfbombs = mines;
        // Resize works from NumberOfbombs alone, so setting it directly is enough.
        blow.Resize();
        // Panel heights by mine count, for example 3 mines give 415.7.
        Assert.Equal(new[] { 155f, 295f, 415.7f, 597f }[mines - 1], blow.backmine.sizeDelta.y);
        Assert.Equal(mines, blow.bombrect.Count(icon => icon.gameObject.activeSelf));
        var heights = blow.bombrect.Take(mines).Select(icon => icon.anchoredPosition.y).ToArray();
        // Icons are laid out top-down, each active one lower than the one before.
        Assert.Equal(heights.OrderByDescending(y => y), heights);
    }

    [Fact]
    public void ARunnerSetsOffABombThatBlastsTheRunnersInItsRadius()
    {
        PlayTheLastLevel();
        Engine.Run(1.5f);
        // The product is 1 only when the drop sound and the explosion each printed exactly once.
        Assert.Equal(1, Count("SoundManager: sound BombDrop") * Count("Explosion: particles"));
        Assert.Equal(3, Count(@"Runner\d: Die on"));
        // The three blasted runners die at once, but RunnerDied counts them only later, within the
        // next 2 s.
        Assert.Equal(0, game.RunnerDied);
        Engine.Run(2);
        Assert.Equal(3, game.RunnerDied);
    }

    [Fact]
    public void RunnersThatReachTheCharactersKnockThemDown()
    {
        Play();
        Engine.Run(3.5f);
        // Two hands that reach one character in the same frame both count, as in Unity.
        Assert.InRange(Count(@"Character0\(Clone\): Die on"), 1, 3 - game.CharaterLeft);
        Engine.Run(2.5f); // two seconds after they arrive, they run at a spot once more and stand there
        Assert.All(game.runners[0].navmeshes, agent => Assert.Equal(0, agent.remainingDistance));
    }

    [Fact]
    public void AWinShowsTheRewardAndSavesTheNextLevel()
    {
        Win();
        // Right after the win the second camera is on while the reward screen is still hidden.
        Assert.Equal((true, 3, false), (game.camera2.activeSelf, Count("Victory on"), game.rewardscreen.activeSelf));
        Engine.Run(4);
        Assert.True(game.rewardscreen.activeSelf);
        Assert.All(game.RewardS.Stars, star => Assert.Equal(game.RewardS.YellowColor, star.color));
        // Three characters left give three yellow stars and 50, the same rate TheRewardAndItsBoost
        // shows; the next level index 1 is saved.
        Assert.Equal(("50", 50, 1), (game.RewardS.DollarText.text, shop.Money, PlayerPrefs.GetInt("Level")));
    }

    [Fact]
    public void AfterTheLastLevelTheNextIsOneOfTheLevels()
    {
        PlayTheLastLevel();
        Engine.Tap(790, 1160);
        Engine.Run(7);
        Assert.True(game.rewardscreen.activeSelf);
        // The level after the last one is saved as some index within the level count.
        Assert.InRange(PlayerPrefs.GetInt("Level"), 0, game.TotalLevelsCreated - 1);
    }

    [Theory, InlineData(7), InlineData(LastHitTwiceSeed)]
    public void LosingAllThreeOffersARetryThatPlaysTheLevelAfresh(int seed)
    {
        UnityEngine.Random.InitState(seed);
        Play();
        // Fifteen seconds with no bombs let all three characters fall.
        Engine.Run(15);
        Assert.Equal((true, false), (game.RetyScreen.activeSelf, blow.Active));
        var lost = game.runners[0];
        game.ActiveGameByTry();
        Engine.Run(1.2f);
        // Unity's == reports a destroyed object as null, so retry destroyed the lost runner group
        // and built a new one.
        Assert.True(lost == null);
        Assert.Equal((false, 3, true), (game.RetyScreen.activeSelf, game.CharaterLeft, blow.Active));
        // A finite remaining distance shows the new agents were sent toward a spot.
        Assert.True(game.runners[0].navmeshes[0].remainingDistance < Mathf.Infinity);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void NextBuildsTheNextLevelAndStartsItAfterTheInterstitial(bool noFill)
    {
        // With no fill the interstitial never shows, yet the next level must still start.
        MobileAds.NoFill = noFill;
        Win();
        Engine.Run(4);
        game.ActiveGameByRward();
        Assert.Equal((!noFill, true, false), (screen.ToString().Contains("InterstitialAd: shown"), game.MainGame.activeSelf, game.rewardscreen.activeSelf));
        Assert.Equal((game.Levels[1].BackGround, 2), (game.Background.color, game.runners.Count));
        Assert.True(Field<bool>(game, "GameActive"));
    }

    [Fact]
    public void MainFromTheRewardScreenBuildsTheNextLevelWithTapsOff()
    {
        Win();
        Engine.Run(4);
        game.ActiveMainByReward();
        Engine.Run(1.2f);
        // Returning to the main screen builds the next level but leaves taps off.
        Assert.Equal((true, false, false), (game.MainScreen.activeSelf, game.rewardscreen.activeSelf, blow.Active));
        Assert.Equal(game.Levels[1].BackGround, game.Background.color);
        Engine.Tap(540, 800);
        Engine.Run(0.1f);
        Assert.Empty(Bombs);
    }

    [Theory, InlineData(false, "100", 100), InlineData(true, "50", 50)]
    public void TheRewardAdPaysTheBoostOrNothingWhenItFailsToShow(bool fails, string text, int money)
    {
        Win();
        Engine.Run(4);
        MobileAds.ShowFails = fails;
        // HeadsSeed makes the coin toss come up heads, so a shown ad doubles 50 to 100; a failed
        // show keeps 50, and the button hides either way.
        UnityEngine.Random.InitState(HeadsSeed);
        game.ClickedRewardAD();
        Assert.Equal((false, text, money), (game.RewardS.RewardButton.gameObject.activeSelf, game.RewardS.DollarText.text, shop.Money));
    }

    [Fact]
    public void ASecondRewardOrNextPressDoesNothingMore()
    {
        Win();
        Engine.Run(4);
        UnityEngine.Random.InitState(HeadsSeed);
        game.ClickedRewardAD();
        UnityEngine.Random.InitState(HeadsSeed);
        // The second reward press pays nothing more, and the second Next builds level 1 only once.
        game.ClickedRewardAD();
        Assert.Equal(100, shop.Money);
        game.ActiveGameByRward();
        game.ActiveGameByRward();
        Assert.Equal(1, Count(@"Level1\(Clone\): created"));
    }

    [Theory, InlineData(1, "10", "20"), InlineData(2, "25", "50"), InlineData(3, "50", "100")]
    public void TheRewardAndItsBoostFollowTheCharactersLeft(int left, string paid, string boosted)
    {
        game.CharaterLeft = left;
        // One, two or three characters left pay 10, 25 or 50 and light that many stars;
        // AdCompleted then doubles the pay, starting from this test's empty wallet.
        game.RewardS.Star(left);
        Assert.Equal((paid, int.Parse(paid), left), (game.RewardS.DollarText.text, shop.Money, game.RewardS.Stars.Count(s => s.color == game.RewardS.YellowColor)));
        game.AdCompleted();
        Assert.Equal((boosted, int.Parse(boosted), left), (game.RewardS.DollarText.text, shop.Money, game.RewardS.Stars.Count(s => s.color == game.RewardS.YellowColor)));
    }
}
