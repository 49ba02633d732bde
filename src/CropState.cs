/*
 * Serializable record pairing a tile coordinate with a crop and its stage number.
 */
using UnityEngine;
[System.Serializable]
public struct CropState
{
    public Vector2Int tile;
    public Crop crop;
    public int stage;
};
