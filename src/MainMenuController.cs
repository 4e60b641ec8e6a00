/*
 * Drives the main menu canvases and passes actions to GameManager. Start disables the load button
 * when no save file exists and reapplies the resolution list, the stored full-screen flag and the
 * stored volume. Choosing a character resets the persistent player and weapon to new-game values
 * and starts the Tutorial scene through GameManager.Respawn; loading goes to GameManager.LoadGame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public GameObject buttonsMenu;
    public GameObject settingsMenu;
    public GameObject charSelectionMenu;

    public Button loadButton;
    public Dropdown resolutionsDropdown;
    public Toggle fullscreen;
    public Slider volumeSlider;

    public void Start()
    {
        if (!GameManager.instance.CheckSaveFile())
        {
            loadButton.interactable = false;
        }

        GameManager.instance.GetResolutions(resolutionsDropdown);

        // Only the stored values 0 and 1 are acted on; any other number leaves the toggle and the
        // screen mode unchanged.
        if (PlayerPrefs.HasKey("fullscreen"))
        {
            if (PlayerPrefs.GetInt("fullscreen") == 0)
            {
                fullscreen.isOn = false;
                GameManager.instance.SetFullScreen(false);
            }
            else if (PlayerPrefs.GetInt("fullscreen") == 1)
            {
                fullscreen.isOn = true;
                GameManager.instance.SetFullScreen(true);
            }
        }

        // Slider and mixer get the same stored value, so the slider matches what is heard.
        if (PlayerPrefs.HasKey("volume"))
        {
            volumeSlider.value = PlayerPrefs.GetFloat("volume");
            GameManager.instance.SetVolume(PlayerPrefs.GetFloat("volume"));
        }

    } //загрузка настроек

    #region Menu buttons

    /// <summary>
    /// Only swaps canvases; the game starts once a character is picked in OnCharSelect.
    /// </summary>
    public void StartNewGame()
    {
        buttonsMenu.GetComponent<Canvas>().enabled = false;
        charSelectionMenu.GetComponent<Canvas>().enabled = true;
    } 

    /// <summary>
    /// gender comes from the calling button and feeds the player Animator. isLoaded is false here,
    /// so later level-ups show their sound and text; SetWeaponLevel also resets the weapon sprite.
    /// </summary>
    public void OnCharSelect(int gender)
    {
        GameGlobalController.instance.fullClear();
        GameManager.instance.player.gender = gender;

        GameManager.instance.player.gold = 0;
        GameManager.instance.player.experience = 0;
        GameManager.instance.player.maxHP = 8;
        GameManager.instance.player.HP = GameManager.instance.player.maxHP;
        GameManager.instance.player.canBeControlled = true;
        GameManager.instance.player.isAlive = true;
        GameManager.instance.player.isLoaded = false;
        GameManager.instance.player.armourLevel = 0;
        GameManager.instance.weapon.SetWeaponLevel(0);

        GameManager.instance.setSpawn = "Tutorial";

        GameManager.instance.Respawn();
    } //выбор пола в игре

    public void Settings(bool open)
    {
        if (open)
        {
            buttonsMenu.GetComponent<Canvas>().enabled = false;
            settingsMenu.GetComponent<Canvas>().enabled = true;
        }
        else
        {
            buttonsMenu.GetComponent<Canvas>().enabled = true;
            settingsMenu.GetComponent<Canvas>().enabled = false;
        }

    } //открытие настроек

    public void SetFullscreen(bool f)
    {
        GameManager.instance.SetFullScreen(f);
    }

    public void LoadGame()
    {
        GameManager.instance.LoadGame();
    }

    #endregion

    public void CharSelectionGoBack()
    {
        charSelectionMenu.GetComponent<Canvas>().enabled = false;
        buttonsMenu.GetComponent<Canvas>().enabled = true;

    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
