/*
 * Builds side-view terrain on a tilemap. Generate clears the tilemap and fills a width-by-height
 * grid with 0. TerrainGeneration then raises a Perlin-noise surface column by column, writing cell
 * codes, and RenderMap turns each code into one of four tiles. The grid and the per-column surface
 * heights stay in fields, so RenderMapVoid can redraw after Generate has run.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Dorravo.Terrain
{
    public class TerrainGenerator : MonoBehaviour
    {
        [SerializeField] bool randomSeed;
        [SerializeField] int width;
        [SerializeField] int height;
        [SerializeField] float smoothness;
        [SerializeField] float seed;

        public Tile[] tiles;
        public Tilemap groundTilemap;
        int[,] map;
        int[] maxHeight;

        [SerializeField] GameObject loadingScreen;

        void Start()
        {
            Generate();
        }
        public void Generate()
        {
            loadingScreen.SetActive(true);
            Debug.Log("Generating map...");
            maxHeight = new int[width];
            // With int arguments Random.Range excludes the maximum, so the seed is a whole number
            // from 0 to 999998.
            if (randomSeed) seed = Random.Range(0, 999999);
            groundTilemap.ClearAllTiles();
            map = GenerateArray(width, height, true);
            map = TerrainGeneration(map);
            RenderMap(map, groundTilemap, tiles);
            if (map!=null) loadingScreen.SetActive(false);
            else Debug.LogError("Map not generated");
        }
        public int[,] GenerateArray(int width, int height, bool empty)
        {
            int[,] map = new int[width, height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // With empty set every cell is 0, which RenderMap leaves blank; otherwise
                    // every cell is 1.
                    map[x, y] =  empty ? 0 : 1;
                }
            }
            return map;
        }
        public int[,] TerrainGeneration(int[,] map)
        {
            int perlinHeight;
            for (int x = 0; x < width; x++)
            {
                // Noise of about 0 to 1 gives a column height from height/2 to height. With height
                // 100 and noise 0.4: 0.4*100/2 = 20, plus 50 gives 70, which fills rows 0 to 69.
                perlinHeight = Mathf.RoundToInt(Mathf.PerlinNoise(x / smoothness, seed) * height / 2);
                perlinHeight += height / 2;
                maxHeight[x] = perlinHeight;
                for (int y = 0; y < perlinHeight; y++)
                {
                    // Codes are -1 for the bottom row, 2 for the surface cell, 3 for the deep
                    // layer and 1 for the layer in between.
                    if (y == 0)
                    {
                        map[x, y] = -1;
                    }
                    else if (y == perlinHeight - 1)
                    {
                        map[x, y] = 2;
                    }
                    else if(y < perlinHeight - Random.Range(height/6, height/4))
                    {
                        map[x, y] = 3;
                    }
                    else {
                        map[x, y] = 1;
                    }
                }
            }
            print("Map generated!");
            return map;
        }
        public void RenderMap(int[,] map, Tilemap groundTilemap, Tile[] tiles)
        {
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    // Cells coded 0 get no tile. The tiles array needs at least four entries.
                    if (map[x, y] == -1)
                    {
                        groundTilemap.SetTile(new Vector3Int(x, y, 0), tiles[3]);
                    }
                    else if (map[x, y] == 1)
                    {
                        groundTilemap.SetTile(new Vector3Int(x, y, 0), tiles[1]);
                    }
                    else if (map[x, y] == 2)
                    {
                        groundTilemap.SetTile(new Vector3Int(x, y, 0), tiles[0]);
                    }
                    else if (map[x, y] == 3)
                    {
                        groundTilemap.SetTile(new Vector3Int(x, y, 0), tiles[2]);
                    }
                }
            }
            print("Map rendered!");
        }
        /// <summary>
        /// The stored grid is redrawn without clearing the tilemap first.
        /// </summary>
        public void RenderMapVoid()
        {
            RenderMap(map, groundTilemap, tiles);
        }
    }
}
