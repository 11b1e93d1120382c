// The engine's part: builds the game scene in code, with blank placeholders for the art, runs the
// frames and turns typed commands into the joystick and the button taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps the HUD, panels and camera that BuildScene makes, so Run can press their buttons and State
/// can read them back; these fields stay empty until the GamePlay scene has been built.
/// </summary>
public class Host
{
    /// <summary>
    /// The reply to an empty or unknown command, and to one whose number is missing or will not
    /// parse; every word here has a case in Run except quit, which Program handles.
    /// </summary>
    const string Commands = "commands: move H V, wait S, bomb, remote, shop, pause, sound V, music V, resume, buy ID, close, helpme, replay, next, rate, more, quit";
    public GameHud Hud;
    public GamePause Pause;
    public Shop Shop;
    public GameOver Over;
    public GameComplete Complete;
    public Camera Camera;
    /// <summary>
    /// One replay button on each end panel; Run taps whichever is on screen, trying the game-over
    /// one first.
    /// </summary>
    GameObject m_ReplayOver, m_ReplayComplete;

    /// <summary>
    /// args: [map] [--cheat] [--reset]. GameManager and SoundManager are made once and live across
    /// scenes; the map-select screen is not part of this program, so the map is set here.
    /// </summary>
    public Host(string[] args)
    {
        Loop.Unload(false);
        Application.bundleIdentifier = "com.example.gridbomb";
        // Both axes start at 0 so the player stands still; a move command sets them and they hold
        // across frames until the next move.
        ETCInput.SetAxis("Horizontal", 0);
        ETCInput.SetAxis("Vertical", 0);
        SceneManager.s_Builders[SceneEnum.GamePlay.ToString()] = BuildScene;

        // Each manager is built inactive, given its fields and only then activated, so its Awake
        // and Start already find them set.
        GameObject sound = Inactive("SoundManager", null);
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.MusicSource = sound.AddComponent<AudioSource>();
        soundManager.SoundSource = sound.AddComponent<AudioSource>();
        // One clip per SoundType name in the enum's order, matching the (int)type index that
        // PlayOnShoot reads.
        soundManager.Clips = Enum.GetNames(typeof(SoundType)).Select(n => new AudioClip { name = n }).ToArray();
        sound.SetActive(true);

        GameObject game = Inactive("GameManager", null);
        GameManager manager = game.AddComponent<GameManager>();
        // Flags match only as whole arguments, so --cheat counts anywhere in args but --Cheat does
        // not.
        manager.cheat = args.Contains("--cheat");
        manager.resetGame = args.Contains("--reset");
        game.SetActive(true);
        // The first argument not starting with -- is the map number: args "3 --cheat" give map 3,
        // no such argument gives 1, and text that is not a number throws FormatException.
        manager.CurrentMap = int.Parse(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "1");

        SceneManager.LoadScene(SceneEnum.GamePlay.ToString());
        Loop.Frame();
    }

    static GameObject Child(string name, GameObject parent)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    static GameObject Inactive(string name, GameObject parent)
    {
        GameObject g = Child(name, parent);
        g.SetActive(false);
        return g;
    }

    static GameObject Prefab(string name, string tag = "Untagged") => new GameObject(name) { tag = tag, m_IsPrefab = true };

    static BoxCollider Collider(GameObject g, float size, bool isTrigger, float centerY = 0)
    {
        BoxCollider c = g.AddComponent<BoxCollider>();
        // Square across x and z and one unit tall; centerY raises the box, as for the enemies at
        // 0.5.
        c.size = new Vector3(size, 1, size);
        c.center = new Vector3(0, centerY, 0);
        c.isTrigger = isTrigger;
        return c;
    }

    static GameObject MapElement(string name, string tag)
    {
        GameObject g = Prefab(name, tag);
        // Walls, edges and boxes share the MapElement layer that the raycast mask in Bomb.Explode
        // looks for; walls and edges are both tagged TAG_WALL, so fire stops before them, while
        // the box tag lets the fire reach the box's own cell.
        g.layer = LayerMask.NameToLayer("MapElement");
        Collider(g, 1, false);
        return g;
    }

    // The player and the enemies: a body, a solid collider and an animator whose one-shot states
    // last half a second.
    static GameObject Body(string name, string tag, float centerY, string entryState, params string[] oneShots)
    {
        GameObject g = Prefab(name, tag);
        g.AddComponent<Rigidbody>();
        Collider(g, 0.8f, false, centerY);
        Animator animator = g.AddComponent<Animator>();
        animator.entryState = entryState;
        // Each named state lasts 0.5 s: Attack and Hurt for the enemies, Crouch and Hurt for the
        // player.
        foreach (string state in oneShots) animator.oneShots[state] = 0.5f;
        return g;
    }

    static GameObject Enemy<T>(string name, ENEMY_TYPE type) where T : Enemy, new()
    {
        GameObject g = Body(name, GameConfig.TAG_ENEMY, 0.5f, "Run", "Attack", "Hurt");
        // T chooses the behaviour script and type the way it moves; the knight uses the base Enemy
        // with SMART.
        g.AddComponent<T>().Type = type;
        return g;
    }

    // Tagged Bomb for Fire; a second trigger tagged with the pool name is what the enemies turn at.
    static GameObject Bomb(string name, bool isBossBomb)
    {
        GameObject g = Prefab(name, GameConfig.TAG_BOOM);
        Collider(g, 0.8f, true);
        // IsBossBomb makes Explode use FIREBOMBBOSS and BossReach, and skips giving a bomb back to
        // the player.
        g.AddComponent<Bomb>().IsBossBomb = isBossBomb;
        Collider(Child(name, g), 0.8f, true).gameObject.tag = name;
        return g;
    }

    static GameObject Fire<T>(string name) where T : Fire, new()
    {
        // Tagged with its own pool name; the Rigidbody lets its trigger raise events against
        // colliders that have none, and the trigger is a little wider than a bomb's, 0.9 against
        // 0.8.
        GameObject g = Prefab(name, name);
        g.AddComponent<Rigidbody>();
        Collider(g, 0.9f, true);
        g.AddComponent<T>();
        return g;
    }

    /// <summary>
    /// Pools are keyed by the prefab's name, so callers ask GetFreeObject for the same GameConfig
    /// names these prefabs were given.
    /// </summary>
    static PrefabParticles Entry(GameObject prefab, int total) => new PrefabParticles { Name = prefab.name, Total = total, Prefab = prefab };

    /// <summary>
    /// Panels start inactive, so Tap refuses their buttons until something opens the panel.
    /// </summary>
    static T Panel<T>(string name, GameObject parent) where T : Component, new() => Inactive(name, parent).AddComponent<T>();

    static Text Text(string name, GameObject parent) => Child(name, parent).AddComponent<Text>();

    static Button Button(string name, GameObject parent) => Child(name, parent).AddComponent<Button>();

    // Everything is wired up under an inactive root, so each Awake finds its fields set.
    void BuildScene()
    {
        GameObject root = Inactive("GamePlay", null);

        MapManager map = Child("MapManager", root).AddComponent<MapManager>();
        map.listWall = new List<GameObject> { MapElement("Wall", GameConfig.TAG_WALL) };
        map.listEdge = new List<GameObject> { MapElement("Edge", GameConfig.TAG_WALL) };
        map.listBox = new List<GameObject> { MapElement("Box", GameConfig.TAG_BOX) };
        map.listGround = new List<GameObject> { Prefab("Ground") };
        map.itemGround = Prefab(GameConfig.MAP_ITEM_GROUND);
        // The knight is built apart so its health bar can be hung under it before it joins the
        // enemy list.
        GameObject boss = Enemy<Enemy>(GameConfig.ENEMY_KNIGHT, ENEMY_TYPE.SMART);
        HealthBar bar = Child("HealthBar", boss).AddComponent<HealthBar>();
        bar.PercentHealth = Child("Percent", bar.gameObject).transform;
        bar.PercentHealth.localScale = new Vector3(2, 0.2f, 1);
        map.listEnemy = new List<GameObject>
        {
            Enemy<NormalEnemy>(GameConfig.ENEMY_BLUE_JELLY, ENEMY_TYPE.HORIZONTAL),
            Enemy<NormalEnemy>(GameConfig.ENEMY_GREEN_JELLY, ENEMY_TYPE.VERTICAL),
            Enemy<NormalEnemy>(GameConfig.ENEMY_ORANGE_JELLY, ENEMY_TYPE.BOTH),
            boss
        };

        GameObject player = Body("PlayerController", GameConfig.TAG_PLAYER, 0, PlayerController.m_IdleState, "Crouch", "Hurt");
        player.AddComponent<PlayerController>();
        GameObject loading = Prefab("Loading");
        loading.AddComponent<Loading>();
        // Totals are the copies PoolManager.Awake makes: one player, BOMB_MAX bombs, 2 boss bombs,
        // 25 player fires and 10 boss fires. Explode asks for fire with isCreateIfNone, so a
        // larger burst grows the pool instead of failing.
        var pooled = new List<PrefabParticles>
        {
            Entry(player, 1),
            Entry(loading, 1),
            Entry(Bomb(GameConfig.BOMB, false), GameConfig.BOMB_MAX),
            Entry(Bomb(GameConfig.BOMBBOSS, true), 2),
            Entry(Fire<PlayerFire>(GameConfig.FIREBOMB), 25),
            Entry(Fire<BossFire>(GameConfig.FIREBOMBBOSS), 10)
        };
        foreach (string effect in new[] { GameConfig.EFFECT_BOMB, GameConfig.EFFECT_PLAYER_DEAD, GameConfig.EFFECT_PLAYER_HURT, GameConfig.EFFECT_BOMBBOSS,
            GameConfig.EFFECT_ENEMY_DEAD, GameConfig.PICKUP_DIAMOND, GameConfig.PICKUP_POISON, GameConfig.PICKUP_BOMB, GameConfig.PICKUP_HEART,
            GameConfig.PICKUP_HOURGLASS, GameConfig.PICKUP_LIGHTNING })
        {
            pooled.Add(Entry(Prefab(effect), 2));
        }
        // A single TypePool named GamePlay; in PoolManager.Awake a later entry with the same name
        // would replace an earlier one's template and list.
        Child("PoolManager", root).AddComponent<PoolManager>().ListPool = new[] { new TypePool { Name = "GamePlay", ListObject = pooled.ToArray() } };

        GameObject hud = Child("GameHud", root);
        Hud = hud.AddComponent<GameHud>();
        Hud.TimeMap = Text("TimeMap", hud);
        Hud.TimeMap.gameObject.AddComponent<Animator>();
        Hud.Gem = Text("Gem", hud);
        Hud.Life = Text("Life", hud);
        Hud.Bomb = Text("Bomb", hud);
        Hud.txtTimeRemote = Text("TimeRemote", hud);
        // Kept as a GameObject because the remote command taps it by whether it is active.
        Hud.RemoteBoomb = Button("BtnRemoteBomb", hud).gameObject;
        Hud.btnShop = Button("BtnShop", hud);

        Pause = Panel<GamePause>("pause", root);
        Pause.SliderSound = Child("SliderSound", Pause.gameObject).AddComponent<Slider>();
        Pause.SliderMusic = Child("SliderMusic", Pause.gameObject).AddComponent<Slider>();
        Shop = Panel<Shop>("shop", root);
        Shop.background = Child("Background", Shop.gameObject).AddComponent<Image>();
        Shop.transform.localPosition = new Vector3(0, 1920, 0);
        Over = Panel<GameOver>("gameover", root);
        Over.HelpMeButton = Button("BtnHelpMe", Over.gameObject);
        m_ReplayOver = Button("BtnReplay", Over.gameObject).gameObject;
        Complete = Panel<GameComplete>("complete", root);
        Complete.BonusGem = Text("BonusGem", Complete.gameObject);
        Complete.stars = Child("stars", Complete.gameObject);
        for (int i = 0; i < 3; i++) Inactive("star", Complete.stars);
        Complete.btnRate = Button("BtnRate", Complete.gameObject);
        Complete.BtnNextLevel = Button("BtnNextLevel", Complete.gameObject).gameObject;
        m_ReplayComplete = Button("BtnReplay", Complete.gameObject).gameObject;
        UIInGameManager ui = Child("UIInGameManager", root).AddComponent<UIInGameManager>();
        ui.GameOver = Over;
        ui.GameComplete = Complete;
        ui.PanelShop = Shop;
        ui.PanelPause = Pause;

        GameObject camera = Child("Main Camera", root);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, -6);
        Camera = camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();

        root.SetActive(true);
    }

    // A button on a closed panel, or a hidden one, cannot be tapped: the tap does nothing.
    static bool Tap(GameObject button)
    {
        // An object with no Button, such as a whole panel, is tappable whenever it is active in
        // the hierarchy.
        Button b = button.GetComponent<Button>();
        if (button.activeInHierarchy && (b == null || b.interactable)) return true;
        Console.WriteLine("cannot tap " + button.name + ": it is closed or hidden");
        return false;
    }

    /// <summary>
    /// Reads the second word with a dot as the decimal mark; a missing word throws
    /// IndexOutOfRangeException and a bad number FormatException, and Run turns both into the
    /// command list.
    /// </summary>
    static float Number(string[] words) => float.Parse(words[1], CultureInfo.InvariantCulture);

    /// <summary>
    /// Runs one typed command and gives the state line after it; an unknown command gives the list.
    /// </summary>
    public string Run(string line)
    {
        // Runs of spaces count as one, and a blank line gives the empty command, which falls to
        // default.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "move":
                    ETCInput.SetAxis("Horizontal", Number(w));
                    ETCInput.SetAxis("Vertical", float.Parse(w[2], CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    // Number times 50 frames, rounded: wait 1.5 runs 75 frames, 0 or less runs
                    // none, and wait returns without the extra frame other commands get.
                    for (int i = (int)Math.Round(Number(w) * 50); i > 0; i--) Loop.Frame();
                    return State();
                case "bomb":
                    // Not gated by Tap, so it reaches the HUD handler whatever panel is open.
                    Hud.BtnSpawmBomb();
                    break;
                case "remote":
                    if (!Tap(Hud.RemoteBoomb)) return State();
                    Hud.BtnRemoteBomb();
                    break;
                case "shop":
                    if (!Tap(Hud.btnShop.gameObject)) return State();
                    Hud.BtnShop();
                    break;
                case "pause":
                    Hud.BtnPause();
                    break;
                case "sound":
                    if (!Tap(Pause.SliderSound.gameObject)) return State();
                    // Only reached while the pause panel is open, since Tap needs the slider
                    // active in the hierarchy; the value is set before the handler is called.
                    Pause.SliderSound.value = Number(w);
                    Pause.SetVolumeSound();
                    break;
                case "music":
                    if (!Tap(Pause.SliderMusic.gameObject)) return State();
                    Pause.SliderMusic.value = Number(w);
                    Pause.SetVolumeMusic();
                    break;
                case "resume":
                    if (!Tap(Pause.gameObject)) return State();
                    Pause.BtnResume();
                    break;
                case "buy":
                    if (!Tap(Shop.gameObject)) return State();
                    Shop.BtnBuy(w[1]);
                    break;
                case "close":
                    if (!Tap(Shop.gameObject)) return State();
                    Shop.btnClose();
                    break;
                case "helpme":
                    if (!Tap(Over.HelpMeButton.gameObject)) return State();
                    Over.BtnHelpMe();
                    break;
                case "replay":
                    // With the game-over panel's button hidden the complete one is tried, so with
                    // neither open the refusal names BtnReplay either way.
                    if (!Tap(m_ReplayOver.activeInHierarchy ? m_ReplayOver : m_ReplayComplete)) return State();
                    UIInGameManager.Instance.BtnReplay();
                    break;
                case "next":
                    if (!Tap(Complete.BtnNextLevel)) return State();
                    Complete.NextLevel();
                    break;
                case "rate":
                    if (!Tap(Complete.btnRate.gameObject)) return State();
                    Complete.RateAction();
                    break;
                case "more":
                    if (!Tap(Complete.gameObject)) return State();
                    Complete.MoreGame();
                    break;
                default:
                    return Commands;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            // Only these two parse errors are caught, and no frame runs; any other exception
            // leaves Run.
            return Commands;
        }
        // Each accepted command except wait advances exactly one frame, so its effect shows in the
        // state line; a refused tap returns before it.
        Loop.Frame();
        return State();
    }

    /// <summary>
    /// Read off the HUD texts and the game; the player's cell is its map column and row.
    /// </summary>
    public string State()
    {
        GameManager game = GameManager.Instance;
        // The cell is the negated, rounded x and z: x -3.4 and z -5.6 give 3,6. With no player the
        // origin is used.
        Vector3 p = game.mainPlayer != null ? game.mainPlayer.transform.position : Vector3.zero;
        // Uses activeSelf, so a panel counts as open by its own flag; they are listed in the order
        // pause, shop, gameover, complete, or - when none is.
        var open = new[] { Pause.gameObject, Shop.gameObject, Over.gameObject, Complete.gameObject }.Where(g => g.activeSelf).Select(g => g.name);
        // Enemies counts the listEnemies entries that are not null or destroyed and are active;
        // paused reads GameManager.IsPause.
        return string.Format(CultureInfo.InvariantCulture, "map {0} | time {1} | life {2} | gem {3} | bombs {4} | remote {5} | player {6},{7} | enemies {8} | paused {9} | open {10}",
            game.CurrentMap, Hud.TimeMap.text, Hud.Life.text, Hud.Gem.text, Hud.Bomb.text, Hud.txtTimeRemote.text, -Mathf.Round(p.x), -Mathf.Round(p.z),
            game.listEnemies.Count(e => e != null && e.activeSelf), game.IsPause ? "yes" : "no", open.Any() ? string.Join(",", open) : "-");
    }
}
