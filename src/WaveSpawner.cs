/*
 * Places creatures into parallel lanes one at a time, keeping per-lane lists of what it spawned.
 * Create, or failing that the first Spawn, builds lineCount empty lanes, and Create also loads the
 * first sequence fragment. SetStartPosition and SetCellSize must run before Spawn, which drops
 * destroyed entries, finds the first lane whose creatures are all far enough from the start and
 * instantiates one prototype there. isEnd compares the running count with totalCreatures, a limit
 * Spawn itself does not check.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WaveSpawner {

	public int totalCreatures = 0;
    private float delayTimer = 0;

    public Transform[] prototypes;

    public float lineOffset = 1;

    /// <summary>
    /// Fragments run in order, each spawning count copies of prototypeIndex; e.g. {3, 1}, {2, 2}
    /// gives three of prototype 1, two of prototype 2, then prototype 0 for each later spawn.
    /// </summary>
    public SequenceFragment[] sequence;
    public float minCellsToSpawn = 0;

    List<List<Transform>> lines;
    int spawnedObjectsCount = 0;
    Vector3 startPos;
    float cellSize;
    public int lineCount = 0;
    public float spawnDelay = 0;
    /// <summary>
    /// -1 means no fragment is active and prototype 0 is used.
    /// </summary>
    int currentSequenceFragment = 0;  
    int objectsInFragment = 0;        
    int currentPrototypeIndex = 0;    
 
    public void Create() {
        lines = new List<List<Transform>>();
        for(int i=0; i<lineCount; i++) {
            lines.Add(new List<Transform>()); 
        }
        
        if (sequence.Length > 0) {
            currentSequenceFragment = 0;
            objectsInFragment = sequence[0].count;
            currentPrototypeIndex = sequence[0].prototypeIndex;
        } else {
            currentPrototypeIndex = 0;
            currentSequenceFragment = -1;
        }
    }

    public bool isEnd() {
        return spawnedObjectsCount >= totalCreatures;
    }

    /// <summary>
    /// Unity treats destroyed objects as false here; j-- keeps the index on the element that shifts
    /// into the removed slot.
    /// </summary>
    void RefreshList() {
        if (lines != null) {
            for(int i=0; i<lines.Count; i++) {
                for(int j=0; j<lines[i].Count; j++) {
                    if (!lines[i][j]) {
                        lines[i].RemoveAt(j);
                        j--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the count is cleared; lanes and sequence position are kept.
    /// </summary>
    public void Reset() {
        spawnedObjectsCount = 0;
    }

    public List<Transform> Spawn() {
        RefreshList();
        List<Transform> spawnedObjects = new List<Transform>();
        
        // The start is projected to screen pixels once so creature distances compare directly with
        // cellSize.
        Vector2 startScreenPosition = Camera.main.WorldToScreenPoint(startPos);

        if (lines == null) {
            lines = new List<List<Transform>>();
            for(int i=0; i<lineCount; i++) {
                lines.Add(new List<Transform>());
            }
        }

        // Lanes are tested in order, and the return inside the loop limits each call to one spawn.
        for (int i = 0; i < lines.Count; i++) {
            float maxRow = 0;

            bool spawn = true;
            for (int j = 0; j < lines[i].Count;j++ ) {
                if (!lines[i][j]) {
                    continue;                  
                } 

                // farthest attack cell of ranged walking creatures in this line
                GameCharacter character = lines[i][j].GetComponent<GameCharacter>();
                if (character) {
                    Enemy enemy = character as Enemy;
                    if (enemy) {
                        if (enemy.attackType == AttackType.Ranged &&
                            enemy.movementType == MovementType.Ground &&
                            enemy.attackCellStart > maxRow) {
                            maxRow = enemy.attackCellStart;     
                        }
                    }
                }
               

                // if a creature in current line is still near start position, skip this line
                Vector2 lastCreatureScreenPos = Camera.main.WorldToScreenPoint(lines[i][j].position);
                float distance = Vector2.Distance(lastCreatureScreenPos, startScreenPosition);
                
                // With cellSize 40 px and minCellsToSpawn 2, any creature within 80 px of the
                // start blocks this lane; at 0 no lane is ever blocked.
                if (distance < minCellsToSpawn * cellSize) {
                    spawn = false;

                    break;
                }
            }

            if (spawn) {
                // Out-of-range or empty prototype slots fall back to prototype 0.
                if(currentPrototypeIndex < 0 || currentPrototypeIndex >= prototypes.Length) {
                    currentPrototypeIndex = 0;
                } else {
                    if(!prototypes[currentPrototypeIndex]) {
                        currentPrototypeIndex = 0;
                    }
                }

                // spawn character of current prototypeIndex
                Transform spawnedObject;
                spawnedObject = GameObject.Instantiate(prototypes[currentPrototypeIndex]);
                // Lanes are spaced by scaling start y; e.g. start y -2, lineOffset 0.5, lane 2
                // gives -2 * (1 + 2 * 0.5) = -4.
                spawnedObject.position = new Vector3(startPos.x, startPos.y * (1 + i * lineOffset), startPos.z); 
                
                SpriteRenderer[] sr = spawnedObject.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer r in sr) {
                    // Lane i gets sortingLayerID 3 + i, so each lane draws with its own layer
                    // value.
                    r.sortingLayerID = 3 + i;
                }

                spawnedObject.name = prototypes[currentPrototypeIndex].name;

                GameCharacter character = spawnedObject.GetComponent<GameCharacter>();
                if (character) {
                    Enemy ai = character as Enemy;
                    if(ai) {
                        // A ranged ground creature starts attacking 2 cells beyond the farthest
                        // one already in its lane; existing values 3 and 5 give 7.
                        if (ai.attackType == AttackType.Ranged && ai.movementType == MovementType.Ground && maxRow != 0) {
                            ai.attackCellStart = maxRow + 2;
                        }
                    }
                }

                lines[i].Add(spawnedObject);
                spawnedObjects.Add(spawnedObject);

                spawnedObjectsCount++;

                // refresh sequence if it exist
                if (currentSequenceFragment >= 0) {
                    // Each spawn uses up one object of the fragment; at zero the next fragment's
                    // count and prototype are loaded.
                    objectsInFragment--;

                    // change current prototypeIndex on new sequence fragment
                    if(objectsInFragment <= 0) {
                        currentSequenceFragment++;

                        if(currentSequenceFragment >= sequence.Length) {
                            currentSequenceFragment = -1;
                            currentPrototypeIndex = 0;
                        } else {
                            objectsInFragment = sequence[currentSequenceFragment].count;
                            currentPrototypeIndex = sequence[currentSequenceFragment].prototypeIndex;

                            if(currentPrototypeIndex < 0 || currentPrototypeIndex >= prototypes.Length) {
                                currentPrototypeIndex = 0;
                            }
                        }
                    }
                }

                return spawnedObjects;
            }
        }

        return spawnedObjects;
    }

    public void SetStartPosition(Vector3 startPos) {
        this.startPos = startPos;
    }

    public void SetCellSize(float cellSize) {
        // cellSize arrives as a percentage of screen width and is stored in pixels; 5 on an 800 px
        // screen gives 40.
        this.cellSize = Screen.width * (cellSize / 100); 
    }

    public int GetSpawnedObjects() {
        return spawnedObjectsCount;
    }
}
