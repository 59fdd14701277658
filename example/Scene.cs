// The scene that Unity's editor would hold, built in code: the objects with the scripts and the
// fields that the Inspector wires. Art and sound are blank placeholders. Prefabs are templates
// under an inactive holder, so Instantiate makes active copies of them.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scene
{
    static readonly Color White = new(1, 1, 1), Grey = new(0.5f, 0.5f, 0.5f), Green = new(0, 1, 0), Yellow = new(1, 0.9f, 0);
    public static readonly string[] Prices = { "0", "40", "80", "120", "160", "200", "250", "300", "400" };

    /// <summary>
    /// Every object adds itself to the engine's list when made, so the whole scene exists at game
    /// time 0 and prints nothing; Awake and Start wait for the first frame that Engine.Run plays.
    /// </summary>
    public static GameManagerrs Build()
    {
        // Must come first: Reset clears the engine's object list, so anything made before it would
        // drop out of every frame.
        Engine.Reset();
        var prefabs = Make("Prefabs");
        // Inactive, so the templates under it are not live: they get no Awake or Update, and their
        // colliders take no part in raycasts or triggers. Instantiate copies a template as a new
        // root that keeps the template's own active flag, so the copy runs.
        prefabs.SetActive(false);
        var game = Make("GameManager").AddComponent<GameManagerrs>();
        var blow = Make("BlowThrow").AddComponent<BlowThrow>();
        var ads = Make("ADManager").AddComponent<ADManager>();
        var players = Make("PlayersIn").AddComponent<PlayersIn>();
        var shop = Make("ShopManager").AddComponent<Shop>();
        var sound = Make("SoundManager").AddComponent<SoundManager>();
        sound.sounds = new[] { new Sounds { name = "BombDrop", clip = new AudioClip { name = "BombDrop" }, volume = 1, pitch = 1 } };

        // Both cameras sit 20 units up. Only the main one gets a Camera component, further down,
        // and that component turns taps into rays.
        var cameraMain = Make("MainCamera", null, 0, 20, 0);
        var camera2 = Make("Camera2", null, 0, 20, -5);
        var mainScreen = Make("MainScreen");
        var mainGame = Make("MainGame");
        var shopScreen = Make("Shop");
        var rewardScreen = Make("RewardScreen");
        var retryScreen = Make("RetryScreen");
        // Only the main screen, the main camera and the root objects start visible.
        foreach (var hidden in new[] { camera2, mainGame, shopScreen, rewardScreen, retryScreen }) hidden.SetActive(false);

        // The characters stand at the three spots, and the runners run at them.
        var spots = Make("Spots");
        // Spot0 to Spot2 stand at x = -1.5, 0 and 1.5, all at z = -7.
        players.places = Enumerable.Range(0, 3).Select(i => Make("Spot" + i, spots, 1.5f * (i - 1), 0, -7).transform).ToArray();

        var bomb = Make("Bomb", prefabs);
        var bombScript = bomb.AddComponent<Bomb>();
        bombScript.bombexpo = Make("Explosion", bomb).AddComponent<ParticleSystem>();
        bombScript.bombshell = Make("Shell", bomb);
        bombScript.radius = 3;
        // A trigger box, so it raises OnTriggerEnter against any box it starts to overlap.
        bombScript.bombCollider = Box(bomb, 1.5f, 1, 1.5f, true);

        var group = Make("Group", prefabs);
        var runners = group.AddComponent<Runners>();
        runners.numberof = 3;
        runners.Runner = new GameObject[3];
        runners.navmeshes = new NavMeshAgent[3];
        for (int i = 0; i < 3; i++)
        {
            // Runners stand at x = -0.5, 0 and 0.5, and the middle one sits 0.5 further along z.
            var runner = Make("Runner" + i, group, 0.5f * (i - 1), 0, i == 1 ? 0.5f : 0);
            runner.AddComponent<NavMeshAgent>();
            runner.AddComponent<Animator>();
            runner.AddComponent<Rigidbody>().isKinematic = true;
            // Setting tag through the collider sets it on the collider's object. The body is
            // tagged Runner, and the Hand child at (0, 1, -0.4) is tagged Hand.
            Box(runner, 0.6f, 2, 0.6f).tag = "Runner";
            Box(Make("Hand", runner, 0, 1, -0.4f), 0.3f, 0.3f, 0.3f).tag = "Hand";
        }

        // Nine characters, matched by index to the nine shop items and to Prices. Each one has a 1
        // x 2 x 1 trigger box.
        shop.Charaters = Enumerable.Range(0, 9).Select(i => Make("Character" + i, prefabs)).ToArray();
        foreach (var character in shop.Charaters)
        {
            character.AddComponent<eachplayer>();
            character.AddComponent<Animator>();
            Box(character, 1, 2, 1, true);
        }
        // Skin0 to Skin8 sit under the shop screen. The four arrays below are built from this same
        // list, so index i of each belongs to Skin i.
        var items = Enumerable.Range(0, 9).Select(i => Make("Skin" + i, shopScreen)).ToArray();
        shop.Backimages = items.Select(item => item.AddComponent<Image>()).ToArray();
        shop.Dollarimages = items.Select(item => Make(item.name + "Dollar", item).AddComponent<Image>()).ToArray();
        shop.bannerimages = items.Select(item => Make(item.name + "Banner", item).AddComponent<RawImage>()).ToArray();
        shop.requiredDollarTexts = items.Select(item => Make(item.name + "Price", item).AddComponent<TextMeshProUGUI>()).ToArray();
        // Set at time 0, so these texts print no renderer line.
        for (int i = 0; i < 9; i++) shop.requiredDollarTexts[i].text = Prices[i];
        // A root object, so the money text stays visible whichever screen is shown.
        shop.DollarText = Make("Money").AddComponent<TextMeshProUGUI>();
        (shop.greenColor, shop.whiteColor, shop.grayColor, shop.gameManagerrs) = (Green, White, Grey, game);

        var reward = rewardScreen.AddComponent<Reward>();
        reward.Stars = Enumerable.Range(0, 3).Select(i => Make("Star" + i, rewardScreen).AddComponent<Image>()).ToArray();
        reward.DollarText = Make("RewardMoney", rewardScreen).AddComponent<TextMeshProUGUI>();
        reward.RewardButton = Make("RewardAdButton", rewardScreen).AddComponent<Button>();
        (reward.YellowColor, reward.greyColor) = (Yellow, Grey);
        // Stars start grey instead of the default white; this happens at time 0, so nothing
        // prints.
        foreach (var star in reward.Stars) star.color = Grey;

        // Panel gives each panel a RectTransform before parenting it, because adding a
        // RectTransform replaces the Transform.
        blow.backmine = Panel("MinePanel", mainGame);
        blow.bombrect = Enumerable.Range(0, 4).Select(i => Panel("Mine" + i, mainGame)).ToArray();
        // One RawImage per mine icon, in the same order as bombrect.
        blow.bombUI = blow.bombrect.Select(icon => icon.gameObject.AddComponent<RawImage>()).ToArray();
        (blow.changecolor, blow.WhilteColor, blow.bomb, blow.soundManager) = (Grey, White, bomb, sound);
        blow.camera = cameraMain.AddComponent<Camera>();

        var origin = Make("LevelPosition").transform;
        // Level 0 has 2 mines and one runner group starting at (0, 0, 7). Level 1 has 3 mines and
        // two groups, at x = -3 and x = 3.
        game.Levels = new List<GameManagerrs.EnemyWithLevels>
        {
            Level(0, prefabs, group, origin, 2, new Color(0.4f, 0.7f, 1), (0, 7)),
            Level(1, prefabs, group, origin, 3, new Color(1, 0.6f, 0.3f), (-3, 7), (3, 7)),
        };
        game.TotalLevelsCreated = game.Levels.Count;
        game.runners = new List<Runners>();
        game.Playerparent = spots.transform;
        game.surface = game.gameObject.AddComponent<NavMeshSurface>();
        game.navMeshData = new NavMeshData();
        game.Background = new Material { name = "Background" };
        // Placed under the hidden second camera, so the confetti is not live until that camera is
        // shown.
        game.particleSystems = new[] { Make("Confetti", camera2).AddComponent<ParticleSystem>() };
        (game.MainScreen, game.MainGame, game.Shop, game.rewardscreen, game.RetyScreen) = (mainScreen, mainGame, shopScreen, rewardScreen, retryScreen);
        (game.cameramain, game.camera2) = (cameraMain, camera2);
        (game.RewardS, game.playersIn, game.aDManager, game.blowThrow) = (reward, players, ads, blow);
        ads.gameManagerrs = game;
        return game;
    }

    /// <summary>
    /// Builds one level: its structure under the prefab holder, one new root start transform for
    /// each entry in starts, the same runner group template for every start, and groupSize of 3 per
    /// start to match the three runners in a group. Level 1's two starts give 6.
    /// </summary>
    static GameManagerrs.EnemyWithLevels Level(int number, GameObject prefabs, GameObject group, Transform origin, int mines,
        Color background, params (float x, float z)[] starts)
    {
        var structure = Make("Level" + number, prefabs);
        // The ground spans 10.8 x 19.2 units, the area that the camera's 1080 x 1920 screen covers
        // at 100 pixels to a unit. Centred 0.1 down with a height of 0.2, its top lies at y = 0.
        Box(Make("Ground", structure, 0, -0.1f, 0), 10.8f, 0.2f, 19.2f);
        return new GameManagerrs.EnemyWithLevels
        {
            LevelStructure = structure,
            LevelPositionStructure = origin,
            NumberOfMines = mines,
            BackGround = background,
            levelsEnemys = starts.Select(_ => group).ToList(),
            levelsEnemyPosition = starts.Select(s => Make("GroupStart", null, s.x, 0, s.z).transform).ToList(),
            groupSize = 3 * starts.Length,
        };
    }

    /// <summary>
    /// The local position is set after parenting, so x, y and z are relative to the parent; with no
    /// parent they are world coordinates.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// The box is centred on the owner's position, and size is its full extent on each axis, so a
    /// size of 1.5 reaches 0.75 to each side.
    /// </summary>
    static Collider Box(GameObject owner, float x, float y, float z, bool trigger = false)
    {
        var box = owner.AddComponent<Collider>();
        (box.size, box.isTrigger) = (new Vector3(x, y, z), trigger);
        return box;
    }

    static RectTransform Panel(string name, GameObject parent)
    {
        var panel = new GameObject(name).AddComponent<RectTransform>();
        panel.parent = parent.transform;
        return panel;
    }
}
