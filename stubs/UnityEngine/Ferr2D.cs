/*
 * Stand-in for the Ferr2D terrain plug-in: a path and a terrain that keep the points and
 * directions a level gives them. Nothing is meshed.
 */
using System.Collections.Generic;
using UnityEngine;

public enum Ferr2DT_TerrainDirection {
    Top = 0,
    Left = 1,
    Right = 2,
    Bottom = 3
}

public class Ferr2D_Path : MonoBehaviour {
    public List<Vector2> pathVerts = new List<Vector2>();

    // Nothing is meshed: the terrain is its path.
    public void UpdateDependants(bool aIncludeColliders) {
    }
}

public class Ferr2DT_PathTerrain : MonoBehaviour {
    public List<Ferr2DT_TerrainDirection> directionOverrides = new List<Ferr2DT_TerrainDirection>();
}
