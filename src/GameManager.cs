/*
 * Persistent singleton that holds the player, weapon, UI references and progression tables, and
 * ties scenes, saving, levelling and settings together. Awake keeps the first instance across
 * scene loads and hooks OnSceneLoaded, which places the player at SpawnPoint or, after a warp, at
 * the object named in newPortName. Gold buys weapon and armour upgrades priced by the current
 * level, experience is turned into levels through xpTable, and each level gained calls
 * Player.OnLevelUp. Saves are JSON files under persistentDataPath/SavedData; loading resets the
 * player, replays the stored experience and then loads the saved hub scene through Respawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    /// <summary>
    /// Base name of the file written by trySave and SaveGame; the .exp extension is appended to it.
    /// </summary>
    public string fileName = "SaveData";
    /// <summary>
    /// Scene name that Respawn loads and SaveGame stores as currentHub; RespawnSetter and
    /// OnCharSelect overwrite it.
    /// </summary>
    public string setSpawn = "Tutorial";
    private string gameDir;
    /// <summary>
    /// LoadGame and CheckSaveFile build their path from this field, not from fileName, so both must
    /// hold the same value for a written save to be found again.
    /// </summary>
    public string TESTSAVEFILE = "SaveData";
    /// <summary>
    /// Filled by GetResolutions; SetResolution indexes it with the dropdown value, so
    /// GetResolutions must run first.
    /// </summary>
    private Resolution[] resolutions;
    public List<Sprite> weaponSprites;
    /// <summary>
    /// Entry i is the gold cost of going from weapon level i to i+1, so the list length caps the
    /// weapon level; weaponSprites needs an entry for every level that can be reached.
    /// </summary>
    public List<int> weaponPrices;
    public List<Sprite> armourSprites;
    public List<int> armourPrices;
    /// <summary>
    /// Entry i is the experience needed to pass level i+1; GetCurrentLevel shows how the running
    /// sums become a level.
    /// </summary>
    public List<int> xpTable;

    /// <summary>
    /// Only the first instance survives; a later copy destroys itself and returns before
    /// subscribing, so OnSceneLoaded is added once.
    /// </summary>
    private void Awake()
    {
        if (GameManager.instance != null)
        {
            Destroy(gameObject);
            return;
        }

        GameManager.instance = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
        gameDir = Application.persistentDataPath + "/SavedData/";
        if (!Directory.Exists(Application.persistentDataPath + "/SavedData/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/SavedData/");
        }
        Screen.SetResolution(1920, 1080, Screen.fullScreen); //запуск разршения в игре в 1920х1080
    }


    //обьекты 
    public Player player;
    public Weapon weapon;
    public FloatingTextManager floatingTextManager;
    public HealthBar healthBar;
    public GameObject pauseMenu;
    public GameObject deathMenu;
    public GameObject confirmSavingUI;
    public AudioMixer audioMixer;

    //логические переменные
    public bool wasTeleported;
    /// <summary>
    /// Name of the scene object the player is moved to after a warp; WarpPoint sets it together
    /// with wasTeleported.
    /// </summary>
    public string newPortName;
    public bool isPaused = false;

    public void showText(string msg, int fontSize, Color color, Vector3 position, Vector3 motion, float duration) { floatingTextManager.Show(msg, fontSize, color, position, motion, duration); }

    /// <summary>
    /// The current level indexes the price list, so with 3 prices the weapon goes from level 0 up
    /// to 3 and any later call returns false without touching gold. Gold is taken only when it
    /// covers the whole price.
    /// </summary>
    public bool TryUpgradeWeapon()
    {
        if (weaponPrices.Count <= weapon.weaponLevel)
        {
            return false;
        }

        if (player.gold >= weaponPrices[weapon.weaponLevel])
        {
            player.gold -= weaponPrices[weapon.weaponLevel];
            weapon.UpgradeWeapon();
            return true;
        }

        return false;
    } //апгрейд оружия в кузнице

    /// <summary>
    /// Same rule as TryUpgradeWeapon with armourPrices; the level reached must stay inside
    /// Player.armourDefence.
    /// </summary>
    public bool TryUpgradeArmour()
    {
        if (armourPrices.Count <= player.armourLevel)
        {
            return false;
        }

        if (player.gold >= armourPrices[player.armourLevel])
        {
            player.gold -= armourPrices[player.armourLevel];
            player.UpgradeArmour();
            return true;
        }

        return false;
    } //апгрейд брони в кузнице

    /// <summary>
    /// Adds xpTable entries until the running sum is above the experience. With {10, 20, 30}: 0 xp
    /// gives level 1, 15 xp gives 2 because 15 is below 10+20, and 60 xp or more returns 3, the
    /// table length, which is the top level.
    /// </summary>
    public int GetCurrentLevel()
    {
        int r = 0;
        int add = 0;

        while (player.experience >= add)
        {
            if (r == xpTable.Count)
            {
                return r;
            }
            add += xpTable[r];
            r++;
        }

        return r;
    } //получение уровня

    /// <summary>
    /// Sum of the first level entries of xpTable, e.g. level 2 with {10, 20, 30} gives 30; level
    /// must not exceed xpTable.Count.
    /// </summary>
    public int GetXpToLevel(int level)
    {
        int r = 0;
        int xp = 0;

        while (r < level)
        {
            xp += xpTable[r];
            r++;
        }

        return xp;
    } //опыт, необходимый для уровня

    /// <summary>
    /// Compares the level before and after adding the experience and calls OnLevelUp once per level
    /// gained, so a jump from level 1 to 3 makes two calls.
    /// </summary>
    public void GrantXP(int xp)
    {
        int currentLevel = GetCurrentLevel();
        player.experience += xp;

        while (currentLevel < GetCurrentLevel())
        {
            if (currentLevel == GetCurrentLevel())
            {
                break;
            }
            OnLevelUp();
            currentLevel++;
        }
    } //получение опыта

    public void OnLevelUp()
    {
        player.OnLevelUp();
    } //повышение уровня

    /// <summary>
    /// A SpawnPoint object in the new scene places the player first; after a warp the named port
    /// then overrides that position.
    /// </summary>
    public void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (GameObject.Find("SpawnPoint"))
        {
            player.transform.position = GameObject.Find("SpawnPoint").transform.position;
        }

        if (wasTeleported)
        {
            CorrectSpawnPoint(newPortName);
        }
    }

    /// <summary>
    /// If no object has that name the player stays where OnSceneLoaded put them; the flag is
    /// cleared either way so later loads use SpawnPoint again.
    /// </summary>
    public void CorrectSpawnPoint(string newSpawnPoint)
    {
        if (GameObject.Find(newSpawnPoint))
        {
            player.transform.position = GameObject.Find(newSpawnPoint).transform.position;
        }

        wasTeleported = false;
    } //установка позиции спавна

    #region Pause and submenus

    /// <summary>
    /// A time scale of 0 stops the scaled clock that movement, the weapon cooldown and Invoke
    /// delays read.
    /// </summary>
    public void Pause()
    {
        Time.timeScale = 0;
        isPaused = true;
    } //остановка игрового таймера

    public void UnPause()
    {
        Time.timeScale = 1;
        isPaused = false;
    } //запуск игрового таймера

    public void managePauseMenu(bool open)
    {
        if (open)
        {
            pauseMenu.GetComponent<Canvas>().enabled = true;
            Pause();
        }
        else
        {
            pauseMenu.GetComponent<Canvas>().enabled = false;
            UnPause();
        }
    } //выход в паузу

    public void backToMainMenu(bool sure)
    {
        if (sure)
        {
            confirmExitGame();
        }
    }
    #endregion

    /// <summary>
    /// Time scale is global, so it is restored before leaving; control is removed because the
    /// player object persists into the menu scene.
    /// </summary>
    private void confirmExitGame()
    {
        UnPause();
        player.canBeControlled = false;
        SceneManager.LoadScene("MainMenu");
    }

    #region Player death and respawn

    /// <summary>
    /// LoadScene finishes on a later frame, so player.Respawn resets health and control at once and
    /// OnSceneLoaded then moves the player to the spawn point.
    /// </summary>
    public void Respawn()
    {
        CloseDeathMenu();
        SceneManager.LoadScene(setSpawn);
        player.Respawn();
    }

    public void CloseDeathMenu()
    {
        deathMenu.GetComponent<Canvas>().enabled = false;
    } 

    #endregion

    /// <summary>
    /// An existing file is not overwritten at once: the confirmation canvas is shown and
    /// ConfirmSave writes only if the player agrees.
    /// </summary>
    public void trySave() //сохранение
    {
        if (File.Exists(gameDir + fileName + ".exp"))
        {
            confirmSavingUI.GetComponent<Canvas>().enabled = true;
        }
        else
        {
            SaveGame();
        }
    }
    #region Save and Load
    public void ConfirmSave(bool saved)
    {
        if (saved)
        {
            SaveGame();
            confirmSavingUI.GetComponent<Canvas>().enabled = false;
        }
        else
        {
            confirmSavingUI.GetComponent<Canvas>().enabled = false;
        }
    }

    /// <summary>
    /// Stores gold, raw experience, gender, both upgrade levels, the spawn scene and the two lists
    /// of dead enemies and opened chests as JSON.
    /// </summary>
    public void SaveGame()
    {
        SaveLoadSystem data = new SaveLoadSystem(player.gold, player.experience, player.gender, weapon.weaponLevel, player.armourLevel, setSpawn, GameGlobalController.instance.diedEnemies, GameGlobalController.instance.openedChests);
        File.WriteAllText(gameDir + fileName + ".exp", JsonUtility.ToJson(data));
        AudioManager.instance.Play("sound_save");
    }

    /// <summary>
    /// Player fields are first reset to new-game values and then the saved ones applied. Experience
    /// goes through GrantXP from 0, so every level-up replays and rebuilds maxHP from 8 at +2 per
    /// level, while isLoaded keeps OnLevelUp silent; isLoaded is cleared only after Respawn.
    /// </summary>
    public void LoadGame()
    {
        string saveFile = (gameDir + TESTSAVEFILE + ".exp");
        if (File.Exists(saveFile))
        {
            SaveLoadSystem data = JsonUtility.FromJson<SaveLoadSystem>(File.ReadAllText(saveFile));

            GameGlobalController.instance.fullClear();

            GameManager.instance.player.gender = 0;
            GameManager.instance.player.gold = 0;
            GameManager.instance.player.experience = 0;
            GameManager.instance.player.maxHP = 8;
            GameManager.instance.player.HP = GameManager.instance.player.maxHP;
            GameManager.instance.player.canBeControlled = true;
            GameManager.instance.player.isAlive = true;
            GameManager.instance.player.isLoaded = true;
            GameManager.instance.player.armourLevel = 0;
            GameManager.instance.weapon.weaponLevel = 0;

            player.gold = data.gold;
            GrantXP(data.exp);
            player.gender = data.gender;
            // Unlike the plain assignment above, SetWeaponLevel also swaps the weapon sprite.
            weapon.SetWeaponLevel(data.weaponLevel);
            player.armourLevel = data.armourLevel;
            setSpawn = data.currentHub;
            GameGlobalController.instance.diedEnemies = data.diedEnemies;
            GameGlobalController.instance.openedChests = data.openedChests;
            Respawn();
            GameManager.instance.player.isLoaded = false;
        }
        else
        {
            Debug.Log("ФАЙЛ СОХРАНЕНИЯ НЕ НАЙДЕН! КРИТИЧЕСКАЯ ОШИБКА!");
        }
    }

    public bool CheckSaveFile()
    {
        return File.Exists(gameDir + TESTSAVEFILE + ".exp");
    }
    #endregion

    #region Settings
    /// <summary>
    /// The value goes unchanged to the mixer parameter named volume and is stored for
    /// MainMenuController.Start to reapply.
    /// </summary>
    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("volume", volume);
        PlayerPrefs.SetFloat("volume", volume);
    }

    /// <summary>
    /// Stored as 1 or 0 under fullscreen, the two values MainMenuController.Start checks.
    /// </summary>
    public void SetFullScreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        if (isFullscreen == true)
        {
            PlayerPrefs.SetInt("fullscreen", 1);
        }
        else
        {
            PlayerPrefs.SetInt("fullscreen", 0);
        }
    }


    /// <summary>
    /// Labels every entry of Screen.resolutions with width, height and refresh rate. The selected
    /// index is the last entry matching the current width and height, so with several refresh rates
    /// the last one wins; a stored selectedRes then overrides that choice.
    /// </summary>
    public void GetResolutions(Dropdown resolutionDropdown)
    {

        resolutions = Screen.resolutions;
        resolutionDropdown.ClearOptions();
        List<string> options = new List<string>();

        for (int i = 0; i < resolutions.Length; i++) 
        {
            string option = resolutions[i].width.ToString() + " x " + resolutions[i].height.ToString() + " " + resolutions[i].refreshRate.ToString() + "гц.";
            options.Add(option);
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    curRes = i;
                }
            }
        }

        if (PlayerPrefs.HasKey("selectedRes"))
        {
           curRes = PlayerPrefs.GetInt("selectedRes");
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = curRes;
        resolutionDropdown.RefreshShownValue();

    }

    private int curRes;


    /// <summary>
    /// resIndex is a dropdown index into the array from GetResolutions; it is saved so
    /// GetResolutions can select it again next time.
    /// </summary>
    public void SetResolution(int resIndex)
    {
        Resolution resolution = resolutions[resIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);

        PlayerPrefs.SetInt("selectedRes", resIndex);
    }
    #endregion

}
