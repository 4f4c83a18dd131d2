// The example host: it does Unity's part for the game's scripts. It builds each scene in code (no Unity scene
// files are written; art is blank placeholders that carry only a name), runs the player loop on typed clicks,
// keys and axes, and shows the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Layers 8 and 9 serve both as the platforms' layer numbers and, shifted, as bits of the
    /// players' ray masks: 1 &lt;&lt; 8 | 1 &lt;&lt; 9 = 768 sees both kinds of platform, and 1
    /// &lt;&lt; 9 = 512 sees only moving ones.
    /// </summary>
    const int PlatformLayer = 8, MovingPlatformLayer = 9;

    public static void Main()
    {
        Start();
        Console.Write(Screen());
        string line;
        // The quit flag is checked before each read, so once a button calls Quit no further line
        // is read; end of input also ends the run. The screen is printed again after every line,
        // including one that failed.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Only input errors are caught and printed: a bad or too large number
            // (FormatException, OverflowException), an unknown key name or an argument of the
            // wrong type (ArgumentException), `frames` with no count (IndexOutOfRangeException),
            // or a button given the wrong number of ints (TargetParameterCountException). Any
            // other exception ends the program.
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException
                || e is TargetParameterCountException || e is OverflowException)
            {
                Console.WriteLine(e.Message);
            }
            Console.Write(Screen());
        }
    }

    public static void Start()
    {
        // The builder has to be set before the first load, because LoadScene only makes the empty
        // scene and leaves its contents to Build.
        SceneManager.builder = Build;
        SceneManager.LoadScene("Menu");
    }

    /// <summary>`method [n]` clicks a button, in a frame of its own as in Unity; `frames n [KEY ...] [AXIS=value ...]`
    /// runs n frames holding those keys and axes.</summary>
    public static void Run(string line)
    {
        Input.held.Clear(); // what the last command held, even one that failed, is let go
        Input.axes.Clear();
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "frames")
        {
            // For example, `frames 10 Horizontal1=-1 W` sets axis Horizontal1 to -1 and holds W. A
            // word with exactly one '=' is an axis; any other word is a key name, matched without
            // regard to case.
            foreach (var word in words.Skip(2))
            {
                var axis = word.Split('=');
                if (axis.Length == 2) Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                else Input.held.Add(Enum.Parse<KeyCode>(word, true));
            }
            // A count of zero or less runs no frame, and the loop stops early once a script asks
            // to quit.
            for (var i = int.Parse(words[1]); i > 0 && !Application.quitRequested; i--) PlayerLoop.RunFrame();
            return;
        }
        // The button is the first behaviour, in scene order on live root objects, whose type has a
        // public method of that name. The remaining words are passed as int arguments, so
        // `PlusColor 1` calls PlusColor(1).
        var button = SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(o => o.GetComponents<MonoBehaviour>())
            .FirstOrDefault(b => b.GetType().GetMethod(words[0]) != null);
        if (button == null) Console.WriteLine($"no button {words[0]} here");
        else button.GetType().GetMethod(words[0]).Invoke(button, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
        // The click's own frame runs even when no button matched. If the click loaded a scene, the
        // frame runs in that new scene, so its Start calls have run before the screen is shown.
        if (!Application.quitRequested) PlayerLoop.RunFrame();
    }

    public static string Screen()
    {
        // Only live root objects are listed, so an inactive one such as the hidden exit canvas
        // does not appear. Each line gives the name and the position to two decimals, then a
        // fragment for each component type it knows.
        var screen = new StringBuilder($"== {SceneManager.GetActiveScene().name} ==\n");
        foreach (var o in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            screen.Append(FormattableString.Invariant($"{o.name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00})"));
            // An Animator shows its skin and only those of the flags Walking, Jump and right that
            // are set, for example ` skin red skin 0 Walking`. A SpriteRenderer with no sprite
            // adds only ` flipped`, and only when flipped. Other components add nothing.
            foreach (var component in o.GetComponents<Component>())
                screen.Append(component switch
                {
                    Text t => $" text {t.text}",
                    Image i => $" image {i.sprite?.name}",
                    SpriteRenderer s => (s.sprite == null ? "" : $" sprite {s.sprite.name}") + (s.flipX ? " flipped" : ""),
                    Animator a => (a.runtimeAnimatorController == null ? "" : $" skin {a.runtimeAnimatorController.name}")
                        + string.Concat(new[] { "Walking", "Jump", "right" }.Where(a.GetBool).Select(flag => " " + flag)),
                    _ => ""
                });
            screen.AppendLine();
        }
        return screen.ToString();
    }

    static void Build(string scene)
    {
        // Every load builds its scene from scratch. Objects enter the scene in creation order, and
        // Start, Update and the button lookup visit them in that order.
        switch (scene)
        {
            case "Menu":
                // The menu's string fields hold the names of the scenes its buttons load.
                var menu = Manager(false);
                menu.Play = "Players";
                menu.Options = "Options";
                menu.Store = "Store";
                break;
            case "Players":
                var players = Manager(true);
                players.players1 = "Select1";
                players.players2 = "Select2";
                players.players3 = "Select3";
                players.players4 = "Select4";
                break;
            case "Options":
                var options = MakeConfig();
                options.ConfigMode = true;
                options.PostPButton = new GameObject("PostProcessingButton");
                options.PostPButton.AddComponent<Image>();
                options.On = Art("On");
                options.Off = Art("Off");
                Manager(true);
                break;
            case "Store":
                Manager(true);
                break;
            case "Game":
                Game();
                break;
            default:
                // Any other name has to be SelectN; for example, Select3 builds the selection for
                // three players. A shorter or non-numeric name fails here with a range or format
                // error.
                Select(int.Parse(scene.Substring("Select".Length)));
                break;
        }
    }

    /// <summary>
    /// The object is not made as a prefab, so it joins the running scene at once.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// A sprite here is only a name, and that name is all the screen and the tests read.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// The two escape flags are always opposite. Only a manager with escToExitMenu false gets an
    /// exit canvas, and that canvas starts inactive, which keeps it off the screen and out of scene
    /// lookups until it is shown.
    /// </summary>
    static EsceneManagemento Manager(bool escToExitMenu)
    {
        var manager = Add<EsceneManagemento>("SceneManager");
        manager.Menu = "Menu";
        manager.escToExitMenu = escToExitMenu;
        manager.escToExitGame = !escToExitMenu;
        if (!escToExitMenu)
        {
            manager.canvasExit = new GameObject("ExitCanvas");
            manager.canvasExit.SetActive(false);
        }
        return manager;
    }

    static Config MakeConfig()
    {
        var config = Add<Config>("Config");
        // Every skin slot gets the four colour variants, named like "pink skin 9", so the screen
        // and the tests can tell both colour and slot.
        for (var i = 0; i < config.animationsInput.Length; i++)
            config.animationsInput[i] = new Config.animObj { red = Skin("red", i), blue = Skin("blue", i), yellow = Skin("yellow", i), pink = Skin("pink", i) };
        return config;
    }

    static RuntimeAnimatorController Skin(string colour, int skin) => new RuntimeAnimatorController { name = $"{colour} skin {skin}" };

    static void Select(int count)
    {
        MakeConfig();
        var selection = Add<PlayerSelection>("PlayerSelection");
        var numbers = Enumerable.Range(1, count).ToArray();
        // In the order red, yellow, blue, pink, colour index 3 is pink. For each player i counted
        // from 1, the Image "Colour i", the Animator "Player i" and the saved keys "colori" and
        // "animationi" line up at array index i-1.
        selection.colors = new[] { "red", "yellow", "blue", "pink" }.Select(Art).ToArray();
        selection.numberOfPlayers = count;
        selection.color = numbers.Select(i => Add<Image>($"Colour {i}")).ToArray();
        selection.anim = numbers.Select(i => Add<Animator>($"Player {i}")).ToArray();
        selection.colour = new int[count];
        selection.animatium = new int[count];
        selection.PlayerPrefColor = numbers.Select(i => $"color{i}").ToArray();
        selection.PlayerPrefAnimation = numbers.Select(i => $"animation{i}").ToArray();
        Manager(true).game = "Game";
    }

    static GameObject Platform(GameObject platform, int layer, float width)
    {
        platform.layer = layer;
        platform.AddComponent<Plataforma>().MovementPlatform = layer == MovingPlatformLayer;
        if (layer == MovingPlatformLayer) platform.AddComponent<Animator>();
        // Zero gravity keeps the physics from pulling platforms down, so they move only as their
        // own scripts move them. The box is the given width by 0.5 high.
        platform.AddComponent<Rigidbody2D>().gravityScale = 0;
        platform.AddComponent<BoxCollider2D>().size = new Vector2(width, 0.5f);
        return platform;
    }

    static void Game()
    {
        var config = MakeConfig();
        config.GameMode = true;
        config.PostPObject = new GameObject("PostProcessing");
        Add<Score>("Score").ScoreTxt = Add<Text>("ScoreText");
        var spawner = Add<PlataformSpawner>("PlataformSpawner");
        // Platforms and power-ups are built as prefabs, outside the scene, so only the spawner's
        // clones appear and run.
        spawner.Plataforms = new[]
        {
            Platform(new GameObject("Platform", true), PlatformLayer, 3),
            Platform(new GameObject("MovingPlatform", true), MovingPlatformLayer, 3)
        };
        spawner.PowerUps = new[] { "JumpPorwerUp", "HearthPowerUp", "1coin", "5coin", "10coin", "15coin" }.Select(tag =>
        {
            var powerUp = new GameObject(tag, true) { tag = tag };
            powerUp.AddComponent<PowersUp>();
            powerUp.AddComponent<Rigidbody2D>().gravityScale = 0;
            powerUp.AddComponent<BoxCollider2D>().isTrigger = true;
            return powerUp;
        }).ToArray();
        // With width 12 at y 5, the top is at 5.25 and the platform spans x from -6 to 6. The four
        // players, at x -4.5, -1.5, 1.5 and 4.5 and y 5.75 with capsules of height 1, therefore
        // start with their feet exactly on it.
        Platform(new GameObject("StartPlatform"), PlatformLayer, 12).transform.position = new Vector3(0, 5, 0);

        Sprite heartOn = Art("HeartOn"), heartOff = Art("HeartOff");
        for (var i = 0; i < 4; i++)
        {
            var card = new GameObject($"Card {i + 1}");
            // PlayerCardUI counts players from 1, while PlayerInTheCard and the player script
            // count from 0.
            card.AddComponent<PlayerCardUI>().playerNumber = i + 1;
            var inCard = card.AddComponent<PlayerInTheCard>();
            inCard.PlayerNumber = i;
            inCard.anim = card;
            card.AddComponent<Animator>();

            var player = Add<MinotroScript>($"Player {i + 1}");
            player.tag = "Player";
            player.transform.position = new Vector3(-4.5f + 3 * i, 5.75f, 0);
            player.PlayerNumber = i;
            player.speed = 5;
            player.jumpForce = 15;
            player.extraHeight = 0.1f;
            player.moveSpeedOnPlatform = 50;
            // These two masks are non-public fields, so they are set by reflection: 768 covers
            // both platform layers and 512 only the moving one.
            Serialized(player, "escenaryLayerMask", (LayerMask)(1 << PlatformLayer | 1 << MovingPlatformLayer));
            Serialized(player, "MovementPlatform", (LayerMask)(1 << MovingPlatformLayer));
            // The card carries the player's coin Text and two SpriteRenderers. The first is
            // HeartSP and the second is SecondHeartSP, and tests reach the second by index 1.
            player.Contador = card.AddComponent<Text>();
            player.HeartSP = card.AddComponent<SpriteRenderer>();
            player.SecondHeartSP = card.AddComponent<SpriteRenderer>();
            player.HeartOn = heartOn;
            player.HeartOff = heartOff;
            player.gameObject.AddComponent<Rigidbody2D>();
            player.gameObject.AddComponent<CapsuleCollider2D>().size = new Vector2(0.8f, 1);
            player.gameObject.AddComponent<Animator>();
            player.gameObject.AddComponent<SpriteRenderer>();
        }

        // The kill zone is a trigger box 30 wide and 1 high at y -7, covering x from -15 to 15 and
        // y from -7.5 to -6.5.
        var kill = Add<BoxCollider2D>("Kill");
        kill.tag = "Kill";
        kill.isTrigger = true;
        kill.size = new Vector2(30, 1);
        kill.transform.position = new Vector3(0, -7, 0);
        for (var i = 0; i < 6; i++)
        {
            var layer = Add<BackgroungParallax>($"Background {i}");
            layer.posicion = i;
            layer.TopMargin = 10;
            layer.DownMargin = -10;
        }
        // With Manager(false), Escape in the game opens the exit canvas instead of going back to
        // the menu.
        Manager(false);
    }

    /// <summary>
    /// Sets a non-public instance field, looked up by name on the target's runtime type. The tests
    /// use it to raise Score's private score.
    /// </summary>
    public static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
