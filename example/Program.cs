// Does Unity's part: builds the scene, runs Start and Update, clicks, prints the tilemap and the consoles.
using System;
using System.Globalization;
using System.Reflection;
using Dorravo.Terrain;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

// Arguments are parsed with the invariant culture, so "12.5" is read the same on every locale, and
// an argument that is not a number throws FormatException.
float[] values = Array.ConvertAll(args, value => float.Parse(value, CultureInfo.InvariantCulture));
// Arguments are width, height, smoothness and seed, in that order. A missing one falls back to 40,
// 20, 12 or a random seed. Width and height are truncated, so "40.9" gives 40.
Scene scene = new Scene(values.Length > 0 ? (int)values[0] : 40, values.Length > 1 ? (int)values[1] : 20,
    values.Length > 2 ? values[2] : 12, values.Length > 3 ? values[3] : null);
scene.Send("Start");
System.Console.WriteLine("Terrain after Start:\n" + scene.Map());
int x = scene.width / 2;
// A left click on the top tile of the middle column, then a right click on the empty cell above
// the next column's top tile.
scene.Click(KeyCode.Mouse0, x, scene.Surface(x));
scene.Click(KeyCode.Mouse1, x + 1, scene.Surface(x + 1) + 1);
System.Console.WriteLine("After the clicks:\n" + scene.Map());
System.Console.WriteLine($"Console:{scene.consoleText.text}\n\nMiniConsole:{scene.miniConsoleText.text}");

public class Scene
{
    public int width, height;
    /// <summary>
    /// The array order sets the characters Map prints: index 0 is G, 1 is D, 2 is S and 3 is B.
    /// </summary>
    public Tile[] tiles = { new(), new(), new(), new() };
    public GameObject loadingScreen = new(), world = new(), consoleObject = new(), miniConsoleObject = new();
    public TerrainGenerator generator;
    public Console console;
    public Text consoleText;
    public TMP_Text miniConsoleText;

    public Scene(int width = 40, int height = 20, float smoothness = 12, float? seed = null)
    {
        this.width = width;
        this.height = height;
        Camera camera = world.AddComponent<Camera>();
        // The camera is centred on the grid, with orthographicSize height/2 and a pixel size equal
        // to the grid. That gives one world unit per pixel, so screen (20.5, 10.5) maps to world
        // (20.5, 10.5) on a 40x20 grid.
        camera.position = new Vector3(width / 2f, height / 2f, -10);
        camera.orthographicSize = height / 2f;
        camera.pixelWidth = width;
        camera.pixelHeight = height;
        generator = world.AddComponent<TerrainGenerator>();
        generator.tiles = tiles;
        generator.groundTilemap = world.AddComponent<Tilemap>();
        // With no seed, seed is 0 and randomSeed is true.
        Set(generator, ("width", width), ("height", height), ("smoothness", smoothness), ("seed", seed ?? 0), ("randomSeed", seed == null), ("loadingScreen", loadingScreen));
        Set(world.AddComponent<TerrainModifier>(), ("cam", camera), ("terrainGenerator", generator));
        Set(console = consoleObject.AddComponent<Console>(), ("text", consoleText = consoleObject.AddComponent<Text>()));
        Set(miniConsoleObject.AddComponent<MiniConsole>(), ("text", miniConsoleText = miniConsoleObject.AddComponent<TMP_Text>()));
    }

    static void Set(object component, params (string name, object value)[] fields)
    {
        // Only non-public instance fields are found. A wrong name or a public field makes GetField
        // return null, and SetValue then throws NullReferenceException.
        foreach ((string name, object value) in fields) component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    public void Send(string message)
    {
        // The world goes first, so the generator and the modifier handle a message before the
        // consoles do.
        world.SendMessage(message);
        consoleObject.SendMessage(message);
        miniConsoleObject.SendMessage(message);
    }

    public void Click(KeyCode button, int x, int y)
    {
        // Adding 0.5 aims at the centre of the cell, so rounding or flooring in world space lands
        // on the tile (x, y).
        Input.mousePosition = new Vector3(x + 0.5f, y + 0.5f, 0);
        // The first Update sees the button held and newly pressed. The second releases every key,
        // so the next Click counts as a fresh press.
        Input.SetHeldKeys(button);
        Send("Update");
        Input.SetHeldKeys();
        Send("Update");
    }

    public Tile GetTile(int x, int y)
    {
        return generator.groundTilemap.GetTile(new Vector3Int(x, y, 0));
    }

    public int Surface(int x)
    {
        // Scans down from the top row. It returns 0 when nothing is found above row 0, even if row
        // 0 is empty too.
        int y = height - 1;
        while (y > 0 && GetTile(x, y) == null) y--;
        return y;
    }

    public string Map()
    {
        string map = "";
        for (int y = height - 1; y >= 0; y--)
        {
            // A tile that is not in the array, or an empty cell, gives IndexOf -1 and so a space.
            // Rows are added from the top down.
            for (int x = 0; x < width; x++) map += " GDSB"[Array.IndexOf(tiles, GetTile(x, y)) + 1];
            map += '\n';
        }
        return map;
    }
}
