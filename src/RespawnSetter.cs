/*
 * On start, sets the scene that Respawn loads and SaveGame stores.
 */
using UnityEngine;

public class RespawnSetter : MonoBehaviour
{
    public string newRespawnName;

    void Start()
    {
        GameManager.instance.setSpawn = newRespawnName;
    }
}
