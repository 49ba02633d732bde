using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-level settings, read when this level is loaded.
/// </summary>
[CreateAssetMenu(fileName = "NewLevel", menuName = "Scene Management/Level")]
public class Level : ScriptableObject
{
  /// <summary>
  /// Tile grid size, given as columns by rows.
  /// </summary>
  [SerializeField] public Vector2Int mapSize = new(0, 0);
  // this is required because i couldn't assign list lists in the inspector
  [SerializeField] public List<Vector2Int> exhaustedTiles;

  // how many in-game days the level will last for before you lose the level
  [SerializeField] public int maxDays;
  [SerializeField] public int waterMax;
  [SerializeField] public int quota;
  [SerializeField] public int quotaMax = 1;
  [SerializeField] public List<Seed> availableCrops;
  [SerializeField] public List<CropState> startCrops;

  [SerializeField] public bool shovel = true;
  [SerializeField] public bool wateringCan = true;

  /// <summary>
  /// Stored on the asset itself, not in PlayerPrefs.
  /// </summary>
  [HideInInspector]
  public int highscore = 0;
}
