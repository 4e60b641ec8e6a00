// The start: Unity is not here, so this program is the host. It loads "MainMenu", reads one command a line,
// does what the key, button, slider or dropdown would do, runs frames and prints the screen.
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.Frame();
    }

    /// <summary>
    /// Finds the controller by the object's name on every use, so when no live object named
    /// MainMenu carries a MainMenuController this is null, and the mm?. calls and if (mm) checks
    /// below then do nothing.
    /// </summary>
    static MainMenuController Menu => GameObject.Find("MainMenu")?.GetComponent<MainMenuController>();

    public static void Main()
    {
        Scenes.Register();
        // LoadScene only marks the scene as pending; it is built, woken and announced inside the
        // first frame that Run runs.
        SceneManager.LoadScene("MainMenu");
        Run(2);
        Show();
        string line;
        // Input ends at end of stream (ReadLine gives null) or once Application.quit has been set.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets runs of spaces act as one separator, and a blank line gives
            // no words and is skipped.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Only the second word is read as the argument; any further words are ignored.
            string arg = words.Length > 1 ? words[1] : "";
            var gm = GameManager.instance;
            var mm = Menu;
            // Each known command is followed by these 3 frames and a Show, unless wait replaces
            // the count.
            int frames = 3;
            switch (words[0])
            {
                case "left": case "right": case "up": case "down":
                    // Holds one axis at ±1: left/right drive Horizontal, up/down Vertical, left
                    // and down negative. For example, "left 10" sets Horizontal to -1 for 10
                    // frames, then clears every axis, then 3 more frames run with nothing held.
                    Input.axes[words[0] is "left" or "right" ? "Horizontal" : "Vertical"] = words[0] is "left" or "down" ? -1 : 1;
                    Run(arg == "" ? 25 : int.Parse(arg));
                    Input.axes.Clear();
                    break;
                // The key stays in the set for just one frame, because each frame clears
                // Input.keys at its end.
                case "z": Input.keys.Add(KeyCode.Z); break;
                case "c": Input.keys.Add(KeyCode.C); break;
                // "wait" alone runs 50 frames; it does nothing but change the count.
                case "wait": frames = arg == "" ? 50 : int.Parse(arg); break;
                case "new": mm?.StartNewGame(); break;
                case "back": mm?.CharSelectionGoBack(); break;
                // A missing or non-numeric argument makes int.Parse throw a FormatException, which
                // is not caught here.
                case "gender": mm?.OnCharSelect(int.Parse(arg)); break;
                case "settings": mm?.Settings(arg == "on"); break;
                case "fullscreen":
                    // The widget is set before the handler is called, so Show reports the same
                    // value the handler received; the stub widgets raise no change events of their
                    // own.
                    if (mm) mm.fullscreen.isOn = arg == "on";
                    mm?.SetFullscreen(arg == "on");
                    break;
                case "volume":
                    // The invariant culture makes "0.5" parse with a dot on any machine locale.
                    float volume = float.Parse(arg, CultureInfo.InvariantCulture);
                    if (mm) mm.volumeSlider.value = volume;
                    gm.SetVolume(volume);
                    break;
                case "resolution":
                    // The argument is an index into the dropdown's options, which Show prints as
                    // options[value].
                    if (mm) mm.resolutionsDropdown.value = int.Parse(arg);
                    gm.SetResolution(int.Parse(arg));
                    break;
                case "load": mm?.LoadGame(); break;
                case "exit": mm?.ExitGame(); break;
                case "pause": gm.managePauseMenu(arg == "on"); break;
                case "menu": gm.backToMainMenu(true); break;
                case "save": gm.trySave(); break;
                case "confirm": gm.ConfirmSave(arg == "yes"); break;
                case "respawn": gm.Respawn(); break;
                case "next": DialogueManager.instance.DisplayNextSentence(); break;
                case "upgrade":
                    // Any argument other than "weapon", including none, tries the armour upgrade.
                    bool bought = arg == "weapon" ? gm.TryUpgradeWeapon() : gm.TryUpgradeArmour();
                    Console.WriteLine(bought ? "Куплено." : "Не куплено.");
                    break;
                // Hides the blacksmith menu by disabling its Canvas directly.
                case "close": DialogueManager.instance.blacksmithMenu.GetComponent<Canvas>().enabled = false; break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    // continue skips both the frames and Show, so an unknown command leaves the
                    // world untouched.
                    continue;
            }
            Run(frames);
            Show();
        }
    }

    static void Show()
    {
        var gm = GameManager.instance;
        var p = gm.player;
        // Lists the names of enabled canvases on active, undestroyed objects; this is how open
        // menus appear.
        var open = Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).Select(c => c.name);
        Console.WriteLine($"== {SceneManager.GetActiveScene().name} == open: {string.Join(", ", open)}");
        // One sprite name per child of the health bar, e.g. "full full half". The Where drops
        // children already destroyed but not yet purged.
        var hearts = gm.healthBar.transform.Cast<Transform>().Where(t => t.gameObject).Select(t => t.GetComponent<Image>().sprite.name);
        // A negative x scale means the sprite is flipped, reported as facing left.
        Console.WriteLine($"Player {p.transform.position} facing {(p.transform.localScale.x < 0 ? "left" : "right")}, HP {p.HP}/{p.maxHP} [{string.Join(" ", hearts)}]");
        Console.WriteLine($"gold {p.gold}, xp {p.experience}, level {gm.GetCurrentLevel()}, weapon {gm.weapon.weaponLevel} ({gm.weapon.GetComponent<SpriteRenderer>().sprite.name}), armour {p.armourLevel}");
        var dm = DialogueManager.instance;
        if (dm.GetComponent<Canvas>().enabled) Console.WriteLine($"{dm.nameText.text}: {dm.dialogueText.text}");
        // Floating texts are the children of the manager's own transform, which Scenes makes the
        // text container.
        foreach (var t in Object.FindObjectsOfType<Text>().Where(t => t.transform.parent == gm.floatingTextManager.transform))
            Console.WriteLine($"text \"{t.text}\" at {t.transform.position}");
        // Lists every other live Fighter, such as the tutorial's target, with its HP.
        foreach (var f in Object.FindObjectsOfType<Fighter>().Where(f => f != p))
            Console.WriteLine($"{f.name}: HP {f.HP}/{f.maxHP}");
        var mm = Menu;
        if (mm)
        {
            var res = mm.resolutionsDropdown;
            Console.WriteLine($"load {(mm.loadButton.interactable ? "on" : "off")}, resolution {res.options[res.value]}, fullscreen {(mm.fullscreen.isOn ? "on" : "off")}, volume {mm.volumeSlider.value}");
        }
    }
}
