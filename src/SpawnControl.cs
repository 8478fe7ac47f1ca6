/*
 * Runs waves of enemies one after another and opens the end window after the last. Start prepares
 * every WaveSpawner with this object's position and the cell size from the "global" object. Update
 * waits out the delay between waves, then starts the next wave. It spawns at randomized intervals
 * until the wave reports its end, then waits until no spawned child remains. FixedUpdate counts
 * the timers down, and pause messages are forwarded to the spawned enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnControl : MonoBehaviour
{
    public WaveSpawner[] waves;
    public float waveDelay = 2;
    /// <summary>
    /// Counts down in FixedUpdate between waves; starting at 0 with currentWave at -1 lets wave 0
    /// begin on the first Update.
    /// </summary>
    private float _waveDelay = 0;
    private float waveDelayTimer;
    private bool paused;
    private int currentWave = -1;
    private bool WaveEnded = true;
    private float spawnDelay;
    private float spawnDelayTimer;
    private float cellSize;

    private bool isShowingMessage;
    /// <summary>
    /// Static, so these message timers are shared by all SpawnControl instances.
    /// </summary>
    private static Color messageTransparency;
    private static float messageSeconds;
    private string message;

    void Start()
    {
        cellSize = GameObject.Find("global").GetComponent<Global>().cellSize;

        // Run before the loop below, which hands transform.position to each wave.
        RelativePositioning rp = GetComponent<RelativePositioning>();
        if (rp)
        {
            rp.Start();
        }

        for (int i = 0; i < waves.Length; i++)
        {
            waves[i].Create();
            waves[i].SetStartPosition(transform.position);
            waves[i].SetCellSize(cellSize);
        }
        _waveDelay = 0;
    }

    void Update()
    {
        if (!paused)
        {
            if (WaveEnded)
            {
                // After the last wave the delay is skipped, so the end window opens as soon as
                // that wave is cleared.
                if (_waveDelay <= 0 || currentWave == waves.Length - 1)
                {
                    currentWave++;
                    if(currentWave >= waves.Length)
                    {
                        paused = true;
                        currentWave = 0;
                        GameObject.Find("EndWindowActivator").GetComponent<Button>().Press();
                    }
                    else
                    {
                        spawnDelay = waves[currentWave].spawnDelay;
                        spawnDelayTimer = spawnDelay;
                        WaveEnded = false;
                        // The shown number is the zero-based index, so the first wave reads "Wave
                        // 0 start".
                        ShowMessage("Wave " + currentWave.ToString() + " start", 3);
                    }
                }
            }
            else
            {
                if (!waves[currentWave].isEnd())
                {
                    if (spawnDelayTimer <= 0)
                    {
                        // The next gap is 0.5 to 1.5 times the wave's spawnDelay; with spawnDelay
                        // 2 that is 1 to 3 seconds.
                        spawnDelayTimer = spawnDelay * Random.Range(0.5f, 1.5f);

                        List<Transform> myEnemies = waves[currentWave].Spawn();
                        foreach (Transform t in myEnemies)
                        {
                            if (t)
                            {
                                // Enemies become children so childCount below tells when they are
                                // all gone.
                                t.parent = transform;
                            }
                        }
                    }
                }
                else
                {
                    // A wave ends only when it has nothing left to spawn and no child remains.
                    if (transform.childCount == 0)
                    {
                        _waveDelay = waveDelay;
                        WaveEnded = true;
                        // No "ended" message is shown for the last wave.
                        if (currentWave < waves.Length - 1)
                        {
                            ShowMessage("Wave " + currentWave.ToString() + " ended", 3);
                        }
                    }
                }
            }
        }

        if (isShowingMessage)
        {
            if (messageSeconds > 0)
            {
                messageSeconds -= Time.deltaTime;
            }
            else
            {
                if (messageTransparency.a > 0)
                {
                    // Once the hold time is over, alpha drops by 0.05 per frame, so fading takes
                    // about 20 frames.
                    messageTransparency.a -= 0.0500f;
                }
                else
                {
                    isShowingMessage = false;
                }
            }
        }
    }

    void FixedUpdate()
    {
        if (!paused)
        {
            spawnDelayTimer -= Time.deltaTime;

            if (WaveEnded)
            {
                _waveDelay -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Forwards the pause to every spawned child; receivers are optional.
    /// </summary>
    void OnPause()
    {
        paused = true;
        foreach (Transform target in transform)
        {
            target.gameObject.SendMessage("OnPause", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnResume()
    {
        paused = false;
        foreach (Transform target in transform)
        {
            target.gameObject.SendMessage("OnResume", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnGUI()
    {
    }

    void ShowMessage(string value, int seconds)
    {
        isShowingMessage = true;
        message = value;
        messageTransparency = Color.white;
        messageTransparency.a = 1;
        messageSeconds = seconds;
    }
}
