/*
 * Serializable record of one map's fog: for each listed tile, its x and y and whether fog remains.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FogSaveMap
{
    public string map_key;
    public List<FogSaveInfo> tiles = new List<FogSaveInfo>();
}

[Serializable]
public class FogSaveInfo
{
    public int x;
    public int y;
    public bool hasFog;
}
