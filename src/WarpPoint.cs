/*
 * On touching the player it records the target spawn object and loads sceneName;
 * GameManager.OnSceneLoaded then places the player at spawnOnScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WarpPoint : Collidable
{
    public string sceneName;
    public string spawnOnScene;
    protected override void OnCollide(Collider2D coll)
    {
        if (coll.name == "Player")
        {
            WarpPlayer();
        }
    }

    private void WarpPlayer()
    {
        GameManager.instance.wasTeleported = true;
        GameManager.instance.newPortName = spawnOnScene;
        SceneManager.LoadScene(sceneName);
    }
}
