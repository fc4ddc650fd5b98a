/*
 * Checks the game's scripts by building GameScene through its own Load, running 1/60 s frames with
 * GameScene.Run and asserting on what the active scene holds afterwards. xUnit makes a new
 * instance for each test, so the constructor resets the statics a scene load leaves alone: saved
 * prefs, leaderboard reports, time scale and volume. Fresh then builds the scene. Time is counted
 * in frames, so Run(3) is 180 of them.
 */
using System.Linq;
using AppAdvisory.social;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, each on a fresh GameScene from the example's builder. The engine stand-in's
/// state is static, so the tests stand in one class and run one after another.
/// </summary>
public class GameTests
{
    PlayerScript player;
    GameController game;

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        LeaderboardManager.reported.Clear();
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Fresh();
    }

    void Fresh()
    {
        GameScene.Load();
        // One frame so every behaviour gets Start before a test touches it; Frame sends Start only
        // to behaviours not yet started.
        GameScene.Run(GameScene.Step);
        // Load removes the old objects, so Find yields the new scene's PlayerScript and
        // GameController; it yields null when none is active.
        player = Find<PlayerScript>();
        game = Find<GameController>();
    }

    /// <summary>
    /// Game over at a score of 20, and one frame for the dead screen to start.
    /// </summary>
    void GameOver()
    {
        // The score is set directly rather than earned, so later asserts can expect 20 saved and
        // "0000020" shown.
        player.score = 20;
        game.GameOver();
        GameScene.Run(GameScene.Step);
    }

    static T Find<T>() => Object.FindObjectOfType<T>();
    static T[] FindAll<T>() => Object.FindObjectsOfType<T>();

    [Fact]
    public void HatsLandOnTheKidAndStack()
    {
        var first = GameScene.Drop(GameScene.Hat, 0);
        GameScene.Run(3);
        // At 0.1 the boxes still overlap the stack: Triggers needs |0.1| * 2 < 1 + 1 across, which
        // holds.
        var second = GameScene.Drop(GameScene.Hat, 0.1f);
        GameScene.Run(3);
        Assert.Equal(new[] { first.transform, second.transform }, Enumerable.Range(0, 2).Select(player.transform.GetChild));
        Assert.Equal("Landed", second.tag);
        Assert.Equal(second.transform.position.y, player.landed);
        Assert.True(player.landed > first.transform.position.y);

        // Met from the side, level with the kid: not caught, and gone below y = -6.
        var side = GameScene.Drop(GameScene.Hat, 3).GetComponent<HatScript>();
        // Moving the kid only after 2.5 s of falling means the first overlap Triggers sees is
        // beside the kid; OnTriggerEnter2D fires on that first frame alone.
        GameScene.Run(2.5f);
        player.transform.position = new Vector3(3, -4, 0);
        GameScene.Run(0.45f);
        Assert.Contains(side, FindAll<HatScript>());
        Assert.Equal(2, player.transform.childCount);
        // Six more frames, 2.95 s after the drop, and the hat is expected gone.
        GameScene.Run(0.1f);
        Assert.DoesNotContain(side, FindAll<HatScript>());
    }

    [Fact]
    public void CowboyHatClearsTheStackForABonus()
    {
        GameScene.Drop(GameScene.Hat, 0);
        GameScene.Run(3);
        GameScene.Drop(GameScene.Hat, 0);
        GameScene.Run(3);
        GameScene.Drop(GameScene.Cowboy, 0);
        // Up to 300 frames, 5 s, until the score moves, so the test does not hang on the exact
        // fall time.
        for (int i = 0; i < 300 && player.score == 0; i++)
            GameScene.Run(GameScene.Step);
        // Six more frames so objects destroyed during a frame, which go only at its end, are gone
        // before counting.
        GameScene.Run(0.1f);
        Assert.Equal(20, player.score);
        Assert.Equal(0, player.transform.childCount);
        Assert.Equal(-4, player.landed);
        Assert.Empty(FindAll<HatScript>());
        Assert.Empty(FindAll<HatScrpitCB>());
        Assert.Equal(2, FindAll<DestroySelf>().Length);
        Assert.Equal(3, FindAll<DeadHat>().Length);
        // Pop-ups are expected gone after 1.5 s more, while dead hats outlast them until 4 s.
        GameScene.Run(1.5f);
        Assert.Empty(FindAll<DestroySelf>());
        Assert.Equal(3, FindAll<DeadHat>().Length);
        GameScene.Run(2.5f);
        Assert.Empty(FindAll<DeadHat>());

        // On the bare kid: no bonus.
        GameScene.Drop(GameScene.Cowboy, 0);
        GameScene.Run(3);
        Assert.Equal(20, player.score);
        Assert.Empty(FindAll<HatScrpitCB>());
        Assert.Single(FindAll<DeadHat>());
    }

    [Fact]
    public void FallTurnsTheHatIntoItsDeadHatAtOnce()
    {
        var hat = GameScene.Drop(GameScene.Hat, 0);
        GameScene.Run(0.5f);
        // Called between frames, so anything it instantiates exists at once, which the next assert
        // needs.
        hat.GetComponent<HatScript>().Fall();
        Assert.Single(FindAll<DeadHat>());
        GameScene.Run(0.1f);
        Assert.Empty(FindAll<HatScript>());
        Assert.Empty(FindAll<DestroySelf>());
    }

    [Fact]
    public void GameOverShowsAndKeepsTheBestScore()
    {
        GameOver();
        Assert.True(game.adLoadergo.bannerView.showing);
        Assert.False(game.aliveUI.activeSelf);
        Assert.True(game.deadUI.activeSelf);
        Assert.False(game.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(20, PlayerPrefs.GetInt("Score"));
        Assert.Equal(new[] { 20 }, LeaderboardManager.reported["YOUR_LEADERBOARD_ID"]);
        Assert.Equal("0000020", game.deadUI.GetComponent<Text>().text);

        player.score = 20;
        // An equal score leaves the saved best at 20 and adds no second leaderboard report.
        game.GameOver();
        Assert.Equal(20, PlayerPrefs.GetInt("Score"));
        Assert.Single(LeaderboardManager.reported["YOUR_LEADERBOARD_ID"]);

        foreach (var (best, shown) in new[] { (0, "0000000"), (1234567, "1234567") })
        {
            // Set before Fresh, since PlayerPrefs lives in a static dictionary that Load does not
            // clear; 0 shows as "0000000", 1234567 as is.
            PlayerPrefs.SetInt("Score", best);
            Fresh();
            game.GameOver();
            GameScene.Run(GameScene.Step);
            Assert.Equal(shown, game.deadUI.GetComponent<Text>().text);
        }
    }

    [Fact]
    public void RestartRunsAFreshScene()
    {
        GameOver();
        var banner = game.adLoadergo.bannerView;
        game.Restart();
        Assert.False(banner.showing);
        // Two frames: LoadScene only marks the scene, which is built at the end of the first; the
        // second starts it.
        GameScene.Run(GameScene.Step * 2);
        Assert.NotSame(player, Find<PlayerScript>());
        Assert.Equal(0, Find<PlayerScript>().score);
        Assert.False(Find<GameController>().deadUI.activeSelf);
    }

    [Fact]
    public void StartGamePlaysTheAnimationThenAFreshScene()
    {
        // On first launch no banner has been requested yet.
        game.StartGame();
        // The reload comes between about 2.92 s (815) and 3.12 s (817) after StartGame.
        GameScene.Run(3.1f);
        Assert.NotSame(game, Find<GameController>());

        Fresh();
        GameOver();
        var banner = game.adLoadergo.bannerView;
        game.StartGame();
        Assert.False(banner.showing);
        GameScene.Run(GameScene.Step);
        Assert.True(game.kid.transform.localScale.x < 20);
        Assert.Contains(FindAll<HatScript>(), hat => hat.transform.position.y == game.spawn.position.y);
        GameScene.Run(0.2f);
        Assert.False(game.kid.activeSelf);
        Assert.False(game.text.activeSelf);
        Assert.False(game.smallKid.activeSelf);
        GameScene.Run(0.4f);
        Assert.True(game.smallKid.activeSelf);
        GameScene.Run(2.3f);
        Assert.Same(game, Find<GameController>());
        GameScene.Run(0.2f);
        Assert.NotSame(game, Find<GameController>());
    }

    [Fact]
    public void RewardedVideoCarriesTheScoreIntoANewRound()
    {
        // A round started on first launch: the SDK outlives that scene and its adScript.
        game.StartGame();
        // The round's scene is new, so the old player and game references are refetched.
        GameScene.Run(3.1f);
        player = Find<PlayerScript>();
        game = Find<GameController>();
        GameOver();
        game.adLoadergo.showbutton();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        // The video's events each come on a frame of their own, so up to ten frames are allowed
        // for the reward and the reload.
        for (int i = 0; i < 10 && Find<PlayerScript>() == player; i++)
            GameScene.Run(GameScene.Step);
        Assert.Equal(20, PlayerPrefs.GetInt("watchedVideo"));
        // One frame more for the new scene's Start, which is expected to take the saved score and
        // clear it.
        GameScene.Run(GameScene.Step);
        Assert.Equal(20, Find<PlayerScript>().score);
        Assert.Equal(0, PlayerPrefs.GetInt("watchedVideo"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);

        // A failed load lets the game go on.
        var ads = Find<adScript>();
        ads.requestbutton();
        // Called directly with a null sender, as only the handler's effect is tested.
        ads.HandleOnAdFailedToLoad(null, new AdFailedToLoadEventArgs());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
    }
}
