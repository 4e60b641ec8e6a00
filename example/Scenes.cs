// The start builds in code what the engine's scene files would hold, with blank placeholder art and sound.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each name maps to a builder that Host runs inside a frame once LoadScene names that scene.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.scenes["MainMenu"] = MainMenu;
        Host.scenes["Tutorial"] = Tutorial;
        Host.scenes["Village"] = Village;
    }

    /// <summary>
    /// The position is set before parenting, and SetParent keeps world positions, so x and y are
    /// world coordinates even for children.
    /// </summary>
    static GameObject Go(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        if (parent) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Returns the GameObject rather than the collider, so calls chain as Box(Go(...)).
    /// </summary>
    static GameObject Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// A menu is an object with a Canvas; it counts as open while Canvas.enabled is true, which
    /// Show lists.
    /// </summary>
    static GameObject Menu(string name, GameObject parent, bool open = false)
    {
        var menu = Go(name, 0, 0, parent);
        menu.AddComponent<Canvas>().enabled = open;
        return menu;
    }

    /// <summary>
    /// These assets carry only a name, which is what Show and the sound log print.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void MainMenu()
    {
        // What lives for the whole game; the copies made by a later load remove themselves.
        var gm = Go("GameManager").AddComponent<GameManager>();
        // Six sword sprites against five prices: sword0 is the one the weapon starts with below.
        gm.weaponPrices = new List<int> { 50, 100, 200, 400, 800 };
        gm.weaponSprites = Enumerable.Range(0, 6).Select(i => Art("sword" + i)).ToList();
        gm.armourPrices = new List<int> { 40, 80, 160, 320, 640 };
        gm.xpTable = new List<int> { 10, 20, 30, 40, 50 };
        gm.audioMixer = new AudioMixer { name = "Mixer" };
        // Builders run with Host.building set, so Awake is deferred until the scene is complete.
        // That lets AudioManager's Awake find these sounds and give each one its own source.
        gm.gameObject.AddComponent<AudioManager>().sounds = new[] { "sound_save", "sound_lvlup", "sound_death" }
            .Select(n => new Sound { name = n, clip = Clip(n), volume = 1, pitch = 1 }).ToArray();
        gm.gameObject.AddComponent<GameGlobalController>();

        var player = Box(Go("Player"), 1, 1);
        gm.player = player.AddComponent<Player>();
        // The player starts at full health, 8 of 8.
        gm.player.HP = gm.player.maxHP = 8;
        player.AddComponent<SpriteRenderer>().sprite = Art("hero");
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>().clip = Clip("footsteps");
        // This is a 1.6 × 1.6 trigger box at the player's position. As a child it is moved along
        // with the player.
        var weapon = Box(Go("Weapon", 0, 0, player), 1.6f, 1.6f, true);
        gm.weapon = weapon.AddComponent<Weapon>();
        weapon.AddComponent<SpriteRenderer>().sprite = gm.weaponSprites[0];
        weapon.AddComponent<Animator>();
        weapon.AddComponent<AudioSource>().clip = Clip("swing");

        var ui = Go("UI");
        ui.AddComponent<UISingletone>();
        var heart = Go("Heart");
        // Taken out of the scene before its components are added. It is never updated or found,
        // and serves only as a source for Instantiate, here for the hearts.
        Host.Prefab(heart);
        heart.AddComponent<Image>();
        var hh = heart.AddComponent<HealthHeart>();
        (hh.fullHeart, hh.halfHeart, hh.emptyHeart) = (Art("full"), Art("half"), Art("empty"));
        gm.healthBar = Go("HealthBar", 0, 0, ui).AddComponent<HealthBar>();
        gm.healthBar.heartPrefab = heart;
        var text = Go("FloatingText");
        Host.Prefab(text);
        text.AddComponent<Text>();
        gm.floatingTextManager = Go("FloatingTexts", 0, 0, ui).AddComponent<FloatingTextManager>();
        (gm.floatingTextManager.textContainer, gm.floatingTextManager.textPrefab) = (gm.floatingTextManager.gameObject, text);
        gm.pauseMenu = Menu("PauseMenu", ui);
        gm.deathMenu = Menu("DeathMenu", ui);
        gm.confirmSavingUI = Menu("ConfirmSaving", ui);
        // The Canvas and DialogueManager share one object, because StartDialogue and EndDialogue
        // toggle GetComponent<Canvas>() on it.
        var box = Menu("DialogueBox", ui);
        var dm = box.AddComponent<DialogueManager>();
        dm.nameText = Go("Name", 0, 0, box).AddComponent<Text>();
        dm.dialogueText = Go("Sentence", 0, 0, box).AddComponent<Text>();
        // A separate closed canvas, which EndDialogue opens after a blacksmith dialogue.
        dm.blacksmithMenu = Menu("BlacksmithMenu", ui);

        var mm = Go("MainMenu").AddComponent<MainMenuController>();
        // Only the Buttons canvas starts open; Settings and CharSelection start closed.
        mm.buttonsMenu = Menu("Buttons", mm.gameObject, true);
        mm.settingsMenu = Menu("Settings", mm.gameObject);
        mm.charSelectionMenu = Menu("CharSelection", mm.gameObject);
        // The three settings widgets all sit on the single Settings object, and the load button
        // sits on Buttons.
        mm.loadButton = mm.buttonsMenu.AddComponent<Button>();
        mm.resolutionsDropdown = mm.settingsMenu.AddComponent<Dropdown>();
        mm.fullscreen = mm.settingsMenu.AddComponent<Toggle>();
        // Fullscreen starts on, which Show prints until a command changes it.
        mm.fullscreen.isOn = true;
        mm.volumeSlider = mm.settingsMenu.AddComponent<Slider>();
    }

    /// <summary>
    /// An NPC is a 1 × 1 trigger at (x, 0) with a hidden sprite renderer. Its dialogue takes the
    /// object's name as the speaker, and T picks a plain NPC or an NPCBlacksmith.
    /// </summary>
    static void Talker<T>(string name, float x, params string[] sentences) where T : NPC, new()
    {
        var npc = Box(Go(name, x, 0), 1, 1, true);
        npc.AddComponent<SpriteRenderer>().enabled = false;
        npc.AddComponent<T>().dialogue = new Dialogue { name = name, sentences = sentences };
    }

    /// <summary>
    /// spawnOnScene names an object in the target scene: Warp(6, "Village", "FromTutorial") pairs
    /// with Village's FromTutorial object at x = 2.
    /// </summary>
    static void Warp(float x, string scene, string spawn)
    {
        var warp = Box(Go("To" + scene, x, 0), 1, 1, true).AddComponent<WarpPoint>();
        (warp.sceneName, warp.spawnOnScene) = (scene, spawn);
    }

    static void Tutorial()
    {
        // This is an empty object at the origin, found by its name.
        Go("SpawnPoint");
        // A solid 10 × 1 box at y = 3 on the Blocking layer.
        Box(Go("Wall", 0, 3), 10, 1).layer = LayerMask.NameToLayer("Blocking");
        Talker<NPC>("Старик", 3, "Здравствуй, путник!", "Кузнец живёт слева.");
        Talker<NPCBlacksmith>("Кузнец", -3, "Нужен меч получше?", "Плати золотом.");
        // A solid, non-trigger target at (0, -3), tagged Fighter on the Actor layer, with 3 of 3
        // HP.
        var target = Box(Go("Target", 0, -3), 1, 1);
        (target.tag, target.layer) = ("Fighter", LayerMask.NameToLayer("Actor"));
        var fighter = target.AddComponent<Fighter>();
        fighter.HP = fighter.maxHP = 3;
        Go("Checkpoint").AddComponent<RespawnSetter>().newRespawnName = "Tutorial";
        Warp(6, "Village", "FromTutorial");
    }

    static void Village()
    {
        Go("SpawnPoint");
        Go("FromTutorial", 2, 0);
        Go("Checkpoint").AddComponent<RespawnSetter>().newRespawnName = "Village";
        // Leads back to Tutorial's SpawnPoint; it stands at x = -3, opposite Village's
        // FromTutorial at x = 2.
        Warp(-3, "Tutorial", "SpawnPoint");
    }
}
