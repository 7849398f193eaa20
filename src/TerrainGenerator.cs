using UnityEngine;

/// <summary>
/// Fills a terrain's heightmap with Perlin noise sampled at the tile's world position, so that
/// neighbouring tiles meet at their edges.
/// </summary>
public class TerrainGenerator : MonoBehaviour
{
    public float offsetX;
    public float offsetY;
    // World units per noise period, and the share of the terrain's height that the noise uses.
    const float noiseScale = 80f;
    const float heightShare = 0.5f;

    public void StartGen(Terrain terrain)
    {
        TerrainData data = terrain.terrainData;
        int resolution = data.heightmapResolution;
        float[,] heights = new float[resolution, resolution];
        for (int y = 0; y < resolution; y++)
        {
            for (int x = 0; x < resolution; x++)
            {
                float worldX = offsetX + x * data.size.x / (resolution - 1);
                float worldZ = offsetY + y * data.size.z / (resolution - 1);
                heights[y, x] = Mathf.PerlinNoise(worldX / noiseScale, worldZ / noiseScale) * heightShare;
            }
        }
        data.SetHeights(0, 0, heights);
    }
}
