/*
 * Serializable record of a world's unlocked flag and its starsToUnlock count.
 */
using UnityEngine;


[System.Serializable]
public class World
{
    public bool unlocked;
    public int starsToUnlock;
}
