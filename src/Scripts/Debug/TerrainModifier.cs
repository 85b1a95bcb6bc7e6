/*
 * Edits the generator's ground tilemap with the mouse at runtime. A left click clears the tile
 * under the cursor, and holding the right button paints the selected tile into empty cells. The
 * tiles and the tilemap are read from the TerrainGenerator in Start.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using Dorravo.Terrain;

public class TerrainModifier : MonoBehaviour
{
    Tilemap map;
    [SerializeField] Camera cam;
    [SerializeField] TerrainGenerator terrainGenerator;
    Tile[] tiles;
    Tile selectedTile;

    void Start()
    {
        tiles = terrainGenerator.tiles;
        map = terrainGenerator.groundTilemap;
        // Only the first tile of the generator's array is ever placed, since nothing here changes
        // selectedTile.
        selectedTile = tiles[0];
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            DestroyBlock(new Vector2Int(Mathf.FloorToInt(Input.mousePosition.x), Mathf.FloorToInt(Input.mousePosition.y)));
        }
        if (Input.GetKey(KeyCode.Mouse1))
        {
            SetBlock(new Vector2Int(Mathf.FloorToInt(Input.mousePosition.x), Mathf.FloorToInt(Input.mousePosition.y)), selectedTile);
        }
    }

    void DestroyBlock(Vector2Int position)
    {
        // The world point is floored to cell coordinates, so (3.7, -0.2) becomes cell (3, -1).
        Vector3 pos = cam.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
        map.SetTile(new Vector3Int(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), 0), null);
    }
    void SetBlock(Vector2Int position, Tile tile)
    {
        Vector3 pos = cam.ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
        // Painting only fills empty cells, so holding the right button never replaces existing
        // tiles.
        if (map.GetTile(new Vector3Int(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), 0)) == null)
            map.SetTile(new Vector3Int(Mathf.FloorToInt(pos.x), Mathf.FloorToInt(pos.y), 0), tile);
    }
}
