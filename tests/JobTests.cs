/*
 * xUnit tests that build a Scene with seed 42, run Start, and then check the generated layers,
 * mouse digging and placing, redrawing with RenderMapVoid, and the console texts. Started
 * deactivates the previous scene's consoles before building a new one. Parallel runs are turned
 * off because the tests share the static Input keys, Application.logMessageReceived and the static
 * last scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static Scene last;

    static Scene Started(float? seed = 42)
    {
        // SetActive(false) runs OnDisable on the previous scene's console components, and
        // SendMessage then skips them.
        last?.consoleObject.SetActive(false);
        last?.miniConsoleObject.SetActive(false);
        last = new Scene(seed: seed);
        last.Send("Start");
        return last;
    }

    static int[] Surfaces(Scene scene)
    {
        return Enumerable.Range(0, scene.width).Select(scene.Surface).ToArray();
    }

    [Fact]
    public void GenerateLaysBedrockStoneDirtAndGrassUnderTheNoiseHeight()
    {
        Scene scene = Started();
        scene.Send("Update");
        // Map ends with a newline. After Split and Reverse, Skip(1) drops the trailing empty
        // string, leaving the bottom row first.
        string[] rowsFromBottom = scene.Map().Split('\n').Reverse().Skip(1).ToArray();

        Assert.False(scene.loadingScreen.activeSelf);
        for (int x = 0; x < scene.width; x++)
        {
            // Each column, read bottom up, must be one bedrock, then stone, dirt and grass runs,
            // then at most height - height/2 air cells (10 on a height of 20).
            Assert.Matches($"^BS*D*G {{0,{scene.height - scene.height / 2}}}$", string.Concat(rowsFromBottom.Select(row => row[x])));
        }
        Assert.Contains("Generating map...\nMap generated!\nMap rendered!", scene.consoleText.text);
        // The same seed must give the same surface in every column.
        Assert.Equal(Surfaces(scene), Surfaces(Started()));

        Scene random = Started(null);
        int[] first = Surfaces(random);
        // With no seed, a second Generate must change the surface.
        random.generator.Generate();
        Assert.NotEqual(first, Surfaces(random));
    }

    [Fact]
    public void MouseDigsAndPlacesAndRenderMapVoidRedraws()
    {
        Scene scene = Started();
        int top = scene.Surface(5);
        string generated = scene.Map();
        // A right click inside solid ground must leave the map unchanged.
        scene.Click(KeyCode.Mouse1, 5, top - 1);
        Assert.Equal(generated, scene.Map());

        scene.Click(KeyCode.Mouse0, 5, top);
        Assert.Null(scene.GetTile(5, top));
        string dug = scene.Map();
        // Digging the cell that was already emptied must change nothing.
        scene.Click(KeyCode.Mouse0, 5, top);
        Assert.Equal(dug, scene.Map());

        scene.generator.RenderMapVoid();
        Assert.Equal(generated, scene.Map());
        scene.Click(KeyCode.Mouse1, 5, top + 1);
        Assert.Same(scene.tiles[0], scene.GetTile(5, top + 1));
    }

    [Fact]
    public void ConsolesShowTheLogAndTheHiddenConsoleStops()
    {
        Scene scene = Started();
        scene.console.ChangeVisibility();
        Debug.Log("hidden");
        scene.Send("Update");
        Assert.False(scene.consoleObject.activeSelf);
        Assert.EndsWith("\nhidden", scene.miniConsoleText.text);

        scene.console.ChangeVisibility();
        Debug.Log("shown");
        scene.Send("Update");
        Assert.EndsWith("Map rendered!\nshown", scene.consoleText.text);

        Debug.Log(new string('x', 5000) + "last");
        scene.Send("Update");
        // 3996 x's plus "last" is 4000 characters. The console keeps only the last 4000
        // characters, so the earlier lines are gone.
        Assert.Equal(new string('x', 3996) + "last", scene.consoleText.text);
    }
}
