using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the world remembers between scenes: died enemies and opened chests. Only the first
/// instance is kept.
/// </summary>
public class GameGlobalController : MonoBehaviour
{
    public static GameGlobalController instance;
    public List<string> diedEnemies = new List<string>();
    public List<string> openedChests = new List<string>();

    private void Awake()
    {
        if (GameGlobalController.instance != null)
        {
            Destroy(gameObject);
            return;
        }

        GameGlobalController.instance = this;
    }

    public void fullClear()
    {
        diedEnemies.Clear();
        openedChests.Clear();
    } //очистка при новой игре и загрузке
}
