/*
 * Data shape written to and read from the JSON save file by GameManager. JsonUtility fills the
 * public fields; the two lists are assigned, not copied, so this object shares them with the
 * caller.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveLoadSystem
{
    public int gold, exp, gender, weaponLevel, armourLevel; 
    public string currentHub;
    public List<string> diedEnemies, openedChests;

    public SaveLoadSystem(int _gold, int _exp, int _gender, int _weaponLevel, int _armourLevel,  string _currentHub, List<string> _diedEnemies, List<string> _openedChests)
    {
        gold = _gold;
        exp= _exp;
        gender = _gender;
        weaponLevel = _weaponLevel;
        armourLevel = _armourLevel;
        currentHub = _currentHub;
        diedEnemies = _diedEnemies;
        openedChests = _openedChests;
    }
}
