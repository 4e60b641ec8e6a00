/*
 * Keeps the first UI object alive across scene loads and destroys any later copy in its Awake.
 */
using UnityEngine;

public class UISingletone : MonoBehaviour 
{
    private static UISingletone instance;

    private void Awake()
    {
        if (UISingletone.instance != null)
        {
            Destroy(gameObject);
            return;
        }

        UISingletone.instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
