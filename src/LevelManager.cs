/*
 * Serializable per-level settings: player and horse spawn points, light, fog colour, cutscene
 * flag, enemy counters, an all-enemies-dead event and level objects.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class LevelManager
{
    public Transform playerPos;
    public Transform horsePos;
    public GameObject directionalLight;
    public bool hasCutscene;
    public Color fog;

    public bool isStartWithHorse;

    public int levelEnemies;
    public int enemiesDefeated;
    public bool allKilledComplete;

    public UnityEvent AllEnemiesDead;

    public GameObject[] Level_Data;
}
