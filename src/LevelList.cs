using System.Collections.Generic;
using UnityEngine;

// when you do Right-Click > Create > [filename]
[CreateAssetMenu(fileName = "NewLevelList", menuName = "Scene Management/Level List")]
public class LevelList : ScriptableObject
{
  /// <summary>
  /// Order matters: index 0 is level 1, and the count sets where the credits begin.
  /// </summary>
  public List<Level> levels;
}
