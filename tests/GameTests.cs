using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the start builds it, driven through the stand-in's frames and input, or by what a button calls.
public class GameTests
{
    /// <summary>
    /// These are properties, not stored fields, so each use reads the instance that is current
    /// after a restart or scene load.
    /// </summary>
    static GameManager gm => GameManager.instance;
    static Player player => gm.player;
    /// <summary>
    /// Built from persistentDataPath on every read, so it follows the folder the latest Start
    /// chose.
    /// </summary>
    static string SaveFile => Application.persistentDataPath + "/SavedData/SaveData.exp";
    /// <summary>
    /// Uses the stub's FromJson, which fills public fields without running a SaveLoadSystem
    /// constructor.
    /// </summary>
    static SaveLoadSystem Saved() => JsonUtility.FromJson<SaveLoadSystem>(File.ReadAllText(SaveFile));

    /// <summary>
    /// A null folder gives a new temporary directory, so no test sees another's save or settings;
    /// passing the previous folder keeps both and stands for a restart of the game.
    /// </summary>
    static MainMenuController Start(string dataFolder = null)
    {
        Host.Reset();
        Application.persistentDataPath = dataFolder ?? Directory.CreateTempSubdirectory().FullName;
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Run(2);
        return GameObject.Find("MainMenu").GetComponent<MainMenuController>();
    }

    /// <summary>
    /// Chooses character 1 from the menu; the tests that follow expect this to land in Tutorial
    /// with gender 1.
    /// </summary>
    static MainMenuController NewGame()
    {
        var mm = Start();
        mm.OnCharSelect(1);
        Run(2);
        return mm;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.Frame();
    }

    /// <summary>
    /// Clears every axis afterwards, not only this one, so an axis the caller set beforehand is
    /// held only for these frames too.
    /// </summary>
    static void Walk(string axis, float value, int frames)
    {
        Input.axes[axis] = value;
        Run(frames);
        Input.axes.Clear();
    }

    static void Press(KeyCode key)
    {
        Input.keys.Add(key);
        Run(1);
    }

    static bool Open(GameObject menu) => menu.GetComponent<Canvas>().enabled;
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Splitting on the part gives one more piece than there are matches, so "x♪a♪b" splits into
    /// three pieces and counts 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>
    /// The old writer is restored in finally, so an assertion failing inside the action does not
    /// leave console output redirected for later tests.
    /// </summary>
    static string Output(Action action)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(old); }
        return output.ToString();
    }

    [Fact]
    public void MainMenuStartEnablesLoadOnlyWithASave()
    {
        var mm = Start();
        Assert.False(mm.loadButton.interactable);
        File.WriteAllText(SaveFile, "{}");
        mm = Start(Application.persistentDataPath);
        Assert.True(mm.loadButton.interactable);
    }

    [Fact]
    public void SettingsAreStoredAndShownAgainAtTheNextStart()
    {
        var mm = Start();
        gm.SetVolume(-20);
        mm.SetFullscreen(false);
        gm.SetResolution(0);
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.False(Screen.fullScreen);

        Screen.fullScreen = true;
        mm = Start(Application.persistentDataPath);
        Assert.Equal(0, mm.resolutionsDropdown.value);
        Assert.False(mm.fullscreen.isOn);
        Assert.False(Screen.fullScreen);
        Assert.Equal(-20, mm.volumeSlider.value);
        Assert.True(gm.audioMixer.GetFloat("volume", out float volume) && volume == -20);
    }

    [Fact]
    public void NewGameStartsInTutorialWithDefaults()
    {
        var mm = Start();
        mm.StartNewGame();
        Assert.True(Open(mm.charSelectionMenu) && !Open(mm.buttonsMenu));
        mm.CharSelectionGoBack();
        Assert.True(Open(mm.buttonsMenu) && !Open(mm.charSelectionMenu));

        (player.gold, player.HP) = (30, 1);
        gm.weapon.SetWeaponLevel(2);
        GameGlobalController.instance.diedEnemies.Add("Target");
        mm.OnCharSelect(1);
        Run(2);
        Assert.Equal("Tutorial", Scene);
        Assert.True(gm && player && gm.healthBar);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.Equal((8, 8, 1, 0, 1), (player.HP, player.maxHP, player.gender, player.gold, gm.GetCurrentLevel()));
        Assert.Equal("sword0", gm.weapon.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Empty(GameGlobalController.instance.diedEnemies);
    }

    [Fact]
    public void WalkingMovesTurnsAndIsStoppedByTheWall()
    {
        NewGame();
        Walk("Horizontal", -1, 10);
        Assert.Equal(-0.6f, player.transform.position.x, 3);
        Assert.True(player.transform.localScale.x < 0);

        // Fifty frames would cover 3 units unhindered, so a y between 1.9 and 1.975 shows a wall
        // stopped the player.
        Walk("Vertical", 1, 50);
        Assert.InRange(player.transform.position.y, 1.9f, 1.975f);

        // Vertical stays pressed into the wall while moving right: x goes from -0.6 back to 0
        // while y holds, and the sprite turns to face right.
        Input.axes["Vertical"] = 1;
        Walk("Horizontal", 1, 10);
        Assert.Equal(0, player.transform.position.x, 3);
        Assert.InRange(player.transform.position.y, 1.9f, 1.975f);
        Assert.True(player.transform.localScale.x > 0);
    }

    [Fact]
    public void WeaponHurtsTheTargetOncePerWindowAndSwingsAfterCooldown()
    {
        NewGame();
        var target = GameObject.Find("Target").GetComponent<Fighter>();
        Run(50);
        Walk("Vertical", -1, 35);
        Assert.Equal(2, target.HP);
        Assert.True(target.knockBackDirection.y < 0);
        Run(40);
        Assert.Equal(2, target.HP);
        Run(120);
        // The target is expected to be gone after the 120 frames, with its name kept in the list
        // of dead enemies.
        Assert.False(target);
        Assert.Contains("Target", GameGlobalController.instance.diedEnemies);

        // Presses come 31 and then 11 frames apart, and exactly two swings are expected, so the
        // cooldown turns one of the three away.
        string swings = Output(() =>
        {
            Press(KeyCode.Z);
            Run(30);
            Press(KeyCode.Z);
            Run(10);
            Press(KeyCode.Z);
        });
        Assert.Equal(2, Count(swings, "♪ swing"));
    }

    [Fact]
    public void DamageIsCutByArmourAndDeathLeadsToRespawn()
    {
        NewGame();
        player.armourLevel = 2;
        Run(60);
        player.SendMessage("RecieveDamage", new Damage { damageAmount = 6 });
        Assert.Equal(6, player.HP);
        Run(60);
        player.SendMessage("RecieveDamage", new Damage { damageAmount = 4 });
        Assert.Equal(5, player.HP);

        // After a killing hit, the death menu is still closed 45 frames later; a second hit on the
        // dead player must not play the death sound again.
        string sounds = Output(() =>
        {
            Run(60);
            player.SendMessage("RecieveDamage", new Damage { damageAmount = 50 });
            Run(45);
            Assert.False(Open(gm.deathMenu));
            Run(10);
            player.SendMessage("RecieveDamage", new Damage { damageAmount = 50 });
        });
        Assert.Equal(1, Count(sounds, "♪ sound_death"));
        Assert.True(Open(gm.deathMenu));
        Assert.False(player.isAlive);

        // Respawn without a checkpoint is expected to return to Tutorial with full HP and control.
        gm.Respawn();
        Run(2);
        Assert.Equal("Tutorial", Scene);
        Assert.False(Open(gm.deathMenu));
        Assert.Equal(8, player.HP);
        Assert.True(player.isAlive && player.canBeControlled);
    }

    [Fact]
    public void HeartsShowHealthInHalves()
    {
        Start();
        (player.maxHP, player.HP) = (7, 5);
        gm.healthBar.DrawHearts();
        Run(1);
        var hearts = gm.healthBar.transform.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "full", "full", "half", "empty" }, hearts);
    }

    [Fact]
    public void ExperienceGivesLevelsAndLevelUps()
    {
        NewGame();
        Assert.Equal((10, 150), (gm.GetXpToLevel(1), gm.GetXpToLevel(5)));
        player.experience = 9;
        Assert.Equal(1, gm.GetCurrentLevel());
        player.experience = 1000;
        Assert.Equal(5, gm.GetCurrentLevel());

        (player.experience, player.HP) = (9, 3);
        string sounds = Output(() => gm.GrantXP(21));
        Assert.Equal(3, gm.GetCurrentLevel());
        Assert.Equal(2, Count(sounds, "♪ sound_lvlup"));
        Assert.Equal((12, 12), (player.HP, player.maxHP));
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "+Уровень");
    }

    [Fact]
    public void BlacksmithOpensItsMenuAndSellsUpgrades()
    {
        NewGame();
        Walk("Horizontal", -1, 50);
        Press(KeyCode.C);
        var dm = DialogueManager.instance;
        Assert.Equal("Кузнец", dm.nameText.text);
        dm.DisplayNextSentence();
        Assert.False(Open(dm.blacksmithMenu));
        dm.DisplayNextSentence();
        Assert.True(Open(dm.blacksmithMenu));
        Assert.False(dm.isBlackSmith);

        // 49 gold is too little for the first weapon upgrade, and nothing is spent; five upgrades
        // of each then cost 1550 for the weapon and 1240 for the armour, and a sixth of either
        // fails at level 5.
        player.gold = 49;
        Assert.False(gm.TryUpgradeWeapon());
        Assert.Equal((49, 0), (player.gold, gm.weapon.weaponLevel));
        player.gold = 3000;
        for (int i = 0; i < 5; i++) Assert.True(gm.TryUpgradeWeapon() && gm.TryUpgradeArmour());
        Assert.False(gm.TryUpgradeWeapon() || gm.TryUpgradeArmour());
        Assert.Equal((3000 - 1550 - 1240, 5, 5), (player.gold, gm.weapon.weaponLevel, player.armourLevel));
        Assert.Equal("sword5", gm.weapon.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void NpcTalksSentenceBySentence()
    {
        NewGame();
        // The sprite is expected to be hidden until the player walks right for 50 frames and comes
        // close.
        var sprite = GameObject.Find("Старик").GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        Walk("Horizontal", 1, 50);
        Assert.True(sprite.enabled);

        Press(KeyCode.C);
        var dm = DialogueManager.instance;
        Assert.True(Open(dm.gameObject));
        Assert.Equal(("Старик", "Здравствуй, путник!"), (dm.nameText.text, dm.dialogueText.text));
        dm.DisplayNextSentence();
        Assert.Equal("Кузнец живёт слева.", dm.dialogueText.text);
        // After the last sentence the dialogue closes without opening the blacksmith menu.
        dm.DisplayNextSentence();
        Assert.False(Open(dm.gameObject) || Open(dm.blacksmithMenu));
    }

    [Fact]
    public void WarpLoadsItsSceneAtTheNamedSpawn()
    {
        NewGame();
        player.transform.position = new Vector3(6, 0, 0);
        Run(3);
        Assert.Equal("Village", Scene);
        Assert.Equal(new Vector3(2, 0, 0), player.transform.position);

        // A spawn name the scene lacks is expected to leave the player at the origin and the
        // teleport flag cleared.
        GameObject.Find("ToTutorial").GetComponent<WarpPoint>().spawnOnScene = "Nowhere";
        player.transform.position = new Vector3(-3, 0, 0);
        Run(3);
        Assert.Equal("Tutorial", Scene);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.False(gm.wasTeleported);
    }

    [Fact]
    public void CheckpointDecidesRespawnAndSave()
    {
        NewGame();
        player.transform.position = new Vector3(6, 0, 0);
        Run(3);
        gm.SaveGame();
        Assert.Equal("Village", Saved().currentHub);
        gm.Respawn();
        Run(2);
        Assert.Equal("Village", Scene);
    }

    [Fact]
    public void PauseStopsWalkingAndMainMenuRunsTime()
    {
        NewGame();
        gm.managePauseMenu(true);
        Walk("Horizontal", 1, 10);
        Assert.True(Open(gm.pauseMenu));
        Assert.Equal(0, player.transform.position.x);
        gm.managePauseMenu(false);
        Walk("Horizontal", 1, 10);
        Assert.False(Open(gm.pauseMenu));
        Assert.Equal(0.6f, player.transform.position.x, 3);

        // Leaving for the main menu from a paused game is expected to restore the time scale to 1
        // and take control from the player.
        gm.managePauseMenu(true);
        gm.backToMainMenu(true);
        Run(2);
        Assert.Equal("MainMenu", Scene);
        Assert.Equal(1, Time.timeScale);
        Assert.False(player.canBeControlled);
    }

    [Fact]
    public void SaveAsksBeforeOverwriting()
    {
        NewGame();
        Assert.Contains("♪ sound_save", Output(gm.trySave));
        Assert.Equal(0, Saved().gold);

        player.gold = 7;
        gm.trySave();
        Assert.True(Open(gm.confirmSavingUI));
        gm.ConfirmSave(false);
        Assert.False(Open(gm.confirmSavingUI));
        Assert.Equal(0, Saved().gold);
        gm.trySave();
        gm.ConfirmSave(true);
        Assert.False(Open(gm.confirmSavingUI));
        Assert.Equal(7, Saved().gold);
    }

    [Fact]
    public void LoadRestoresTheSavedGame()
    {
        var mm = Start();
        Assert.Contains("НЕ НАЙДЕН", Output(mm.LoadGame));
        Run(2);
        Assert.Equal(("MainMenu", 8, false), (Scene, player.maxHP, player.canBeControlled));

        // The expected 12 HP equals level 3 in the experience test, where 30 experience reached
        // it; loading must get there without level-up sounds or floating text.
        var save = new SaveLoadSystem(120, 30, 1, 2, 3, "Village", new List<string> { "Target" }, new List<string> { "chest" });
        File.WriteAllText(SaveFile, JsonUtility.ToJson(save));
        string output = Output(() =>
        {
            mm.LoadGame();
            Run(2);
        });
        Assert.Equal("Village", Scene);
        Assert.Equal((120, 1, 2, 3), (player.gold, player.gender, gm.weapon.weaponLevel, player.armourLevel));
        Assert.Equal("sword2", gm.weapon.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal((12, 12, false), (player.HP, player.maxHP, player.isLoaded));
        Assert.Equal(new[] { "Target" }, GameGlobalController.instance.diedEnemies);
        Assert.Equal(new[] { "chest" }, GameGlobalController.instance.openedChests);
        Assert.DoesNotContain("sound_lvlup", output);
        Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.text == "+Уровень");
    }

    [Fact]
    public void FloatingTextRisesHidesAndIsReused()
    {
        Start();
        var texts = gm.floatingTextManager;
        texts.Show("a", 20, Color.magenta, Vector3.zero, Vector3.up, 0.5f);
        var text = Object.FindObjectsOfType<Text>().Single(t => t.transform.parent == texts.transform);
        Assert.Equal(("a", 20), (text.text, text.fontSize));
        Run(10);
        Assert.Equal(0.2f, text.transform.position.y, 3);
        Run(20);
        Assert.False(text.gameObject.activeSelf);

        texts.Show("b", 20, Color.magenta, Vector3.zero, Vector3.up, 0.5f);
        Assert.Equal("b", Object.FindObjectsOfType<Text>().Single(t => t.transform.parent == texts.transform).text);
        Assert.Single(texts.transform);
    }

    [Fact]
    public void SoundsPlayByName()
    {
        Start();
        string output = Output(() =>
        {
            AudioManager.instance.Play("sound_lvlup");
            AudioManager.instance.Play("nope");
        });
        Assert.Equal(1, Count(output, "♪"));
        Assert.True(AudioManager.instance.sounds[1].source.isPlaying);
        Assert.Contains("nope", output);
    }

    [Fact]
    public void ExitQuits()
    {
        Application.quit = false;
        Start().ExitGame();
        Assert.True(Application.quit);
    }
}
