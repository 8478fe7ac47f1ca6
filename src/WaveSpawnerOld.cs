/*
 * Serializable settings for spawning a creature prefab in squads over a period after a delay, with
 * a sorting layer and speed ratio; Start copies spawnPeriod into periodTimer and zeroes
 * delayTimer, and OnPause sets the private paused flag.
 */
using UnityEngine;

[System.Serializable]
public class WaveSpawnerOld {

    private bool paused = false;

    public int totalCreatures;
    public int squadSize;
    public float spawnPeriod;
    public float spawnDelay;

    private float periodTimer = 0;
    private float delayTimer = 0;

    public Transform creaturePrefab;

    private int spawnedSquadSize;

    public int sortingLayer;

    private bool isSpawningSquad;
    public float moveSpeedRatio = 1;

    private void Start() {
        periodTimer = spawnPeriod;
        delayTimer = 0;
    }

    private void OnPause() {
        paused = true;
    }

    private void OnResume() {
    }

    private void FixedUpdate() {
    }
}
