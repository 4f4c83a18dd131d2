/*
 * Drives each game job through the example host, sending the same text commands a user would type:
 * button names with int arguments, or `frames n` with keys and axes. Each test starts from a
 * freshly built Menu scene, with saved settings wiped and Score's static speeds reset. It then
 * checks live root objects, their components and PlayerPrefs. The helpers look objects up by name
 * among the live roots, so an inactive or removed object reads as null. The engine keeps its
 * scene, input, prefs and quit flag in static state, so the assembly turns off parallel test runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job of the game, driven through the example's scenes with its clicks, keys and frames.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this runs before every test. It restores the
    /// static state that outlives scenes: the saved ints, the quit flag, and Score's speeds set to
    /// 2 and 0. Then it loads Menu again.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Application.quitRequested = false;
        Score.speedGame = 2;
        Score.speedGameAscent = 0;
        Host.Start();
    }

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Only live roots count, so an inactive, destroyed or removed object gives null.
    /// </summary>
    static GameObject Find(string name) => SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(o => o.name == name);

    static T Get<T>(string name) => Find(name).GetComponent<T>();

    static string Skin(string name) => Get<Animator>(name).runtimeAnimatorController.name;

    static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    /// <summary>
    /// Each click runs a frame of its own: escenePlay goes from Menu to Players, PlaysN goes to
    /// SelectN, and EnterGame goes to Game.
    /// </summary>
    static void StartGame(int players) => Run("escenePlay", $"Plays{players}", "EnterGame");

    /// <summary>
    /// Clones of both prefabs end in "Platform(Clone)", while StartPlatform is not a clone, so only
    /// spawned platforms match.
    /// </summary>
    static GameObject[] Platforms() =>
        SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.name.EndsWith("Platform(Clone)")).ToArray();

    [Fact]
    public void MenuButtonsLoadTheirScenesAndExitGameQuits()
    {
        Run("esceneOptions");
        Assert.Equal("Options", Scene);
        Run("esceneMenu", "StoreGame");
        Assert.Equal("Store", Scene);
        Run("esceneMenu", "escenePlay");
        Assert.Equal("Players", Scene);
        // This script exercises Main's error handling. A bare `frames` has no count, `escenePlay
        // 3` passes an int the button does not take, and `frames x W` holds W before its count
        // fails; each only prints a message. The last line then lets W go and loads Options, and
        // the end of input ends the loop.
        System.Console.SetIn(new System.IO.StringReader("frames\nescenePlay 3\nframes x W\nesceneOptions"));
        System.Console.SetOut(System.IO.TextWriter.Null);
        Host.Main();
        Assert.Empty(Input.held);
        Assert.Equal("Options", Scene);
        // ExitGame sets the quit flag, so Run skips the frame that would follow.
        Run("esceneMenu", "ExitGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void PlaysSetsWhoPlaysAndTheCardCountThenEnterGameStartsTheRound()
    {
        for (var count = 1; count <= 4; count++)
        {
            // PlaysN saves UIcardAmount as N, and play1 to play4 as 0 for players who play and 1
            // for the rest; for example, Plays2 gives 0, 0, 1, 1.
            Run("esceneMenu", "escenePlay", $"Plays{count}");
            Assert.Equal($"Select{count}", Scene);
            Assert.Equal(count, PlayerPrefs.GetInt("UIcardAmount"));
            for (var player = 1; player <= 4; player++)
                Assert.Equal(player <= count ? 0 : 1, PlayerPrefs.GetInt($"play{player}"));
        }
        Run("EnterGame");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void SelectionShowsSavedChoicesStepsWrappingAtBothEndsAndSaves()
    {
        // Player 2 has saved colour 3, which is pink in the host's order red, yellow, blue, pink,
        // and saved skin 9.
        PlayerPrefs.SetInt("color2", 3);
        PlayerPrefs.SetInt("animation2", 9);
        Run("escenePlay", "Plays2");
        Assert.Equal("pink", Get<Image>("Colour 2").sprite.name);
        Assert.Equal("pink skin 9", Skin("Player 2"));
        Assert.True(Get<Animator>("Player 2").GetBool("Walking"));

        // The argument 1 is player 2's zero-based index. Traced: colour pink 3 +1 wraps to red 0,
        // then goes to yellow 1, back to red 0, and -1 wraps to pink 3. Skin 9 +1 wraps to 0, -1
        // wraps back to 9, then goes to 8.
        foreach (var (click, colour, skin) in new[]
        {
            ("PlusColor", "red", "red skin 9"), ("PlusColor", "yellow", "yellow skin 9"), ("NegativeColor", "red", "red skin 9"),
            ("NegativeColor", "pink", "pink skin 9"), ("PlusAnim", "pink", "pink skin 0"), ("NegativeAnim", "pink", "pink skin 9"),
            ("NegativeAnim", "pink", "pink skin 8")
        })
        {
            Run(click + " 1");
            Assert.Equal(colour, Get<Image>("Colour 2").sprite.name);
            Assert.Equal(skin, Skin("Player 2"));
        }
        // Player 1 was never clicked, so it keeps the zeros of an empty save.
        Assert.Equal("red skin 0", Skin("Player 1"));

        Run("Save");
        Assert.Equal((3, 8, 0, 0), (PlayerPrefs.GetInt("color2"), PlayerPrefs.GetInt("animation2"), PlayerPrefs.GetInt("color1"), PlayerPrefs.GetInt("animation1")));
    }

    [Fact]
    public void ToggleFXFlipsTheSavedStateTheButtonAndTheGamesPostProcessing()
    {
        // With nothing saved, the setting reads as off.
        Run("esceneOptions");
        Assert.Equal("Off", Get<Image>("PostProcessingButton").sprite.name);
        Run("ToggleFX");
        Assert.Equal("On", Get<Image>("PostProcessingButton").sprite.name);
        // Options shows On again after a reload, so the toggled state outlives the scene.
        Run("esceneMenu", "esceneOptions");
        Assert.Equal("On", Get<Image>("PostProcessingButton").sprite.name);
        Run("esceneMenu");
        StartGame(1);
        // The host always builds PostProcessing in the game, so whether it is present shows
        // whether the saved setting was applied.
        Assert.NotNull(Find("PostProcessing"));

        Run("esceneMenu", "esceneOptions", "ToggleFX");
        Assert.Equal("Off", Get<Image>("PostProcessingButton").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("PostProcessingTrigger"));
        Run("esceneMenu");
        StartGame(1);
        Assert.Null(Find("PostProcessing"));
    }

    [Fact]
    public void RoundGivesEachPlayerItsSkinAndRemovesWhoSitsOutWithItsHeartOff()
    {
        // PlusColor 0 turns player 1 from red to yellow, and NegativeAnim 1 turns player 2's skin
        // 0 into 9; Save stores both.
        Run("escenePlay", "Plays2", "PlusColor 0", "NegativeAnim 1", "Save");
        // EnterGame is called directly, so no frame runs yet. That lets Player 3 be grabbed before
        // the first frame takes it out of the scene, and the reference still reads its heart
        // afterwards.
        Get<EsceneManagemento>("SceneManager").EnterGame();
        var sitsOut = Get<MinotroScript>("Player 3");
        Run("frames 1");

        Assert.Equal(("yellow skin 0", "red skin 9"), (Skin("Player 1"), Skin("Player 2")));
        Assert.Equal(("yellow skin 0", "red skin 9"), (Skin("Card 1"), Skin("Card 2")));
        Assert.All(new[] { "Player 3", "Player 4", "Card 3", "Card 4" }, name => Assert.Null(Find(name)));
        Assert.Equal("HeartOff", sitsOut.HeartSP.sprite.name);
    }

    [Fact]
    public void PlayerMovesFlipsJumpsWithExtraJumpsAndGravityGrowsWithDifficulty()
    {
        StartGame(1);
        var body = Get<Rigidbody2D>("Player 1");
        var animator = Get<Animator>("Player 1");
        var x = body.position.x;
        // Ten frames at axis -1 must carry the player more than 0.5 to the left, flipped and
        // walking. Two frames at +1 unflip it, and two idle frames clear Walking and Jump.
        Run("frames 10 Horizontal1=-1");
        Assert.True(body.position.x < x - 0.5f);
        Assert.True(Get<SpriteRenderer>("Player 1").flipX && animator.GetBool("Walking"));
        Run("frames 2 Horizontal1=1");
        Assert.False(Get<SpriteRenderer>("Player 1").flipX);
        Run("frames 2");
        Assert.False(animator.GetBool("Walking") || animator.GetBool("Jump"));

        // One extra jump is granted by hand. The second W, 25 frames after the first, must still
        // launch above 14, and the third, another 25 frames later, must not.
        Get<MinotroScript>("Player 1").doubleJumps = 1;
        Run("frames 1 W");
        Assert.True(body.velocity.y > 10 && animator.GetBool("Jump"));
        Run("frames 25", "frames 1 W");
        Assert.True(body.velocity.y > 14);
        Run("frames 25", "frames 1 W");
        Assert.True(body.velocity.y < 14);

        // Raising the private score to 100 must bring gravityScale to about 5 within two frames.
        Host.Serialized(Get<Score>("Score"), "score", 100);
        Run("frames 2");
        Assert.InRange(body.gravityScale, 4.99f, 5.1f);
    }

    [Fact]
    public void MovingPlatformPushesThePlayerTheWayItsTagSays()
    {
        StartGame(1);
        var body = Get<Rigidbody2D>("Player 1");
        // The moving prefab is cloned below player 1's start x, and one frame lets its Start run
        // before the tag is set.
        var platform = Object.Instantiate(Get<PlataformSpawner>("PlataformSpawner").Plataforms[1], new Vector3(-4.5f, 0, 0), default);
        Run("frames 1");
        foreach (var (tag, direction) in new[] { ("Left", -1), ("Right", 1) })
        {
            platform.tag = tag;
            // Placing the player 0.75 above the platform's centre puts its feet, half of height 1
            // below its centre, on the platform's top at 0.25 above centre. After ten frames its x
            // must have left -4.5 in the direction the tag names.
            body.position = new Vector2(-4.5f, platform.transform.position.y + 0.75f);
            Run("frames 10");
            Assert.Equal(direction, System.Math.Sign(body.position.x + 4.5f));
        }
    }

    [Fact]
    public void PickUpsAddCoinsAndJumpsLightTheSecondHeartAndVanish()
    {
        StartGame(1);
        var player = Get<MinotroScript>("Player 1");
        var powerUps = Get<PlataformSpawner>("PlataformSpawner").PowerUps;
        // Indices 2 to 5 are the 1, 5, 10 and 15 coin prefabs, so the card's total runs 1, 6, 16,
        // 31. Each one is spawned on the player, so its trigger fires in the next frame and the
        // clone must then be gone.
        foreach (var (index, coins) in new[] { (2, "1"), (3, "6"), (4, "16"), (5, "31") })
        {
            Object.Instantiate(powerUps[index], player.transform.position, default);
            Run("frames 1");
            Assert.Equal(coins, Get<Text>("Card 1").text);
            Assert.Null(Find(powerUps[index].name + "(Clone)"));
        }
        // Index 0 must give one extra jump, and index 1 must light the second heart, which is the
        // card's second SpriteRenderer.
        Object.Instantiate(powerUps[0], player.transform.position, default);
        Run("frames 1");
        Assert.Equal(1, player.doubleJumps);
        Object.Instantiate(powerUps[1], player.transform.position, default);
        Run("frames 1");
        Assert.Equal("HeartOn", Find("Card 1").GetComponents<SpriteRenderer>()[1].sprite.name);
    }

    [Fact]
    public void KillZoneRemovesThePlayerUnlessItsSecondHeartBringsItBackOnce()
    {
        StartGame(2);
        Rigidbody2D first = Get<Rigidbody2D>("Player 1"), second = Get<Rigidbody2D>("Player 2");
        // Player 2 first picks up a heart power-up.
        Object.Instantiate(Get<PlataformSpawner>("PlataformSpawner").PowerUps[1], second.position, default);
        Run("frames 1");
        var kill = Find("Kill").transform.position;
        // Both players enter the kill box in the same frame; x + 5 is still inside the box's
        // half-width of 15.
        first.position = kill;
        second.position = new Vector2(kill.x + 5, kill.y);
        Run("frames 1");

        // Player 1 has no spare heart, so it is removed and its first heart goes off. Player 2 is
        // put back at PlatformPosicion.y + 1 and loses its second heart, and a second fall removes
        // it too.
        Assert.Null(Find("Player 1"));
        Assert.Equal("HeartOff", Get<SpriteRenderer>("Card 1").sprite.name);
        Assert.Equal(PlataformSpawner.PlatformPosicion.y + 1, second.position.y);
        Assert.Equal("HeartOff", Find("Card 2").GetComponents<SpriteRenderer>()[1].sprite.name);
        second.position = kill;
        Run("frames 1");
        Assert.Null(Find("Player 2"));
    }

    [Fact]
    public void SpawnerDropsATaggedPairApartAtTheTopAfterItsWaitAndPlatformsFall()
    {
        // A fixed seed makes the spawn times and places repeatable.
        Random.InitState(1);
        StartGame(1);
        // No pair exists after 73 frames, but one must exist by frame 113.
        Run("frames 73");
        Assert.Empty(Platforms());
        Run("frames 40");
        var pair = Platforms();
        Assert.Equal(2, pair.Length);
        Assert.True(System.Math.Abs(pair[0].transform.position.x - pair[1].transform.position.x) >= 5.5f);
        foreach (var platform in pair)
        {
            Assert.InRange(platform.transform.position.x, -5.5f, 5.5f);
            // The bounds allow a spawn at y 7 at most and a fall of between 0.03 and 0.031 per
            // frame for up to 40 frames, so the lowest allowed y is 7 - 40 × 0.031 = 5.76.
            Assert.InRange(platform.transform.position.y, 7 - 40 * 0.031f, 7 - 0.03f);
            Assert.Contains(platform.tag, new[] { "Left", "Right" });
            if (platform.GetComponent<Plataforma>().MovementPlatform)
                Assert.Equal(platform.tag == "Right", platform.GetComponent<Animator>().GetBool("right"));
        }
        // One frame later, the first platform must have dropped by the spawner's speed plus
        // Score.speedGameAscent / 50, to four decimals.
        var (y, fall) = (pair[0].transform.position.y, PlataformSpawner.speed + Score.speedGameAscent / 50);
        Run("frames 1");
        Assert.Equal(y - fall, pair[0].transform.position.y, 4);
    }

    [Fact]
    public void PairsStandApartComeSoonerWithDifficultyAndCarryPowerUpsAboveTheSecond()
    {
        // With score 100 raising the difficulty, 500 frames are watched in steps of ten.
        Random.InitState(3);
        StartGame(1);
        Host.Serialized(Get<Score>("Score"), "score", 100);
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        var powerUps = 0;
        for (var i = 0; i < 50; i++)
        {
            Run("frames 10");
            // The two platforms of a pair fall together and keep the same y, which is what groups
            // them. Each pair must be at least 5.5 apart, and each power-up must sit at the x of
            // some row's last platform.
            var rows = Platforms().GroupBy(p => p.transform.position.y).ToList();
            foreach (var row in rows)
                Assert.True(System.Math.Abs(row.First().transform.position.x - row.Last().transform.position.x) >= 5.5f);
            seen.UnionWith(Platforms());
            foreach (var powerUp in SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.GetComponent<PowersUp>() != null))
            {
                Assert.Contains(powerUp.transform.position.x, rows.Select(row => row.Last().transform.position.x));
                powerUps++;
            }
        }
        // At least 16 platforms, that is 8 pairs, must appear, and at least one power-up must be
        // seen.
        Assert.True(seen.Count >= 16);
        Assert.True(powerUps > 0);
    }

    [Fact]
    public void PlatformsAndPowerUpsVanishBelowMinusSix()
    {
        StartGame(1);
        var spawner = Get<PlataformSpawner>("PlataformSpawner");
        // Both objects start just above -6, away from the player and the kill box. They must
        // survive one frame and be gone after the second.
        var platform = Object.Instantiate(spawner.Plataforms[0], new Vector3(0, -5.95f, 0), default);
        var powerUp = Object.Instantiate(spawner.PowerUps[2], new Vector3(3, -5.95f, 0), default);
        Run("frames 1");
        Assert.NotNull(Find(platform.name));
        Assert.NotNull(Find(powerUp.name));
        Run("frames 1");
        Assert.Null(Find(platform.name));
        Assert.Null(Find(powerUp.name));
    }

    [Fact]
    public void ScoreCountsUpAndDifficultyShortensTheCount()
    {
        StartGame(1);
        var text = Get<Text>("ScoreText");
        // Counts frames until the score text changes, giving up at 500.
        int FramesToNextPoint()
        {
            var before = text.text;
            var frames = 0;
            for (; text.text == before && frames < 500; frames++) Run("frames 1");
            return frames;
        }
        // The first call only lines up with a change, so the second measures one whole interval at
        // the base speed and leaves the score at 2.
        FramesToNextPoint();
        var slow = FramesToNextPoint();
        Assert.Equal("2", text.text);
        Run("frames 1");
        // At score 2, the ascent must be sqrt(2) / 10 ≈ 0.1414.
        Assert.Equal(Mathf.Sqrt(2) / 10, Score.speedGameAscent, 4);
        Host.Serialized(Get<Score>("Score"), "score", 100);
        // After score 100, two intervals pass before the measured one, which must be at least 40
        // frames long and at least 40 frames shorter than the slow one.
        FramesToNextPoint();
        FramesToNextPoint();
        Assert.InRange(FramesToNextPoint(), 40, slow - 40);
    }

    [Fact]
    public void ParallaxLayersFallAtTheirOwnSpeedAndWrap()
    {
        StartGame(1);
        // After nine frames, layer i must have fallen thousandths[i] / 100; for layer 5 that is
        // 0.08, about 0.0089 per frame.
        Run("frames 9");
        var thousandths = new[] { 0, 1, 2, 4, 6, 8 };
        for (var i = 0; i < 6; i++)
            Assert.Equal(-thousandths[i] / 100f, Find($"Background {i}").transform.position.y, 4);
        var layer = Find("Background 5").transform;
        // From -9.995, one frame of that fall reaches about -10.004, past DownMargin -10, so the
        // layer must be put back at TopMargin 10.
        layer.position = new Vector3(0, -9.995f, 0);
        Run("frames 1");
        Assert.Equal(10, layer.position.y);
    }

    [Fact]
    public void EscapeGoesBackFromAMenuSceneAndOpensTheExitCanvasInTheGame()
    {
        // In Store, which is a menu scene, Escape returns to Menu.
        Run("StoreGame", "frames 1 Escape");
        Assert.Equal("Menu", Scene);
        StartGame(1);
        // In the game, Escape keeps the scene and activates the exit canvas, so Find now sees it;
        // CloseExitCanvas hides it again.
        Run("frames 1 Escape");
        Assert.Equal("Game", Scene);
        Assert.NotNull(Find("ExitCanvas"));
        Run("CloseExitCanvas");
        Assert.Null(Find("ExitCanvas"));
    }
}
