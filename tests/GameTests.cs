using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the engine's state is static. Each test drives the game as `dotnet run` does.
public class GameTests
{
    static string Play(params string[] lines) => lines.Aggregate("", (_, line) => Program.Step(line));

    // From the menu into Level-1, past the frame whose Start builds the wall and the bricks' own Start.
    static string NewLevel()
    {
        SceneManager.LoadScene("MainMenu");
        return Play("click Start", "", "");
    }

    static List<GameObject> With<T>() => Engine.objects.Where(o => o.GetComponent<T>() != null).ToList();

    [Fact]
    public void MainMenuStartsLevelOneWithAmmoRefilledAndQuits()
    {
        GunController.AmmoCount = 0;
        SceneManager.LoadScene("MainMenu");
        Assert.StartsWith("Level-1", Play("click Start", ""));
        Assert.Contains("Ammo: 20", Program.Screen());
        Application.isQuitting = false;
        SceneManager.LoadScene("MainMenu");
        Program.Step("click Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LevelBuildsItsWallAndLabels()
    {
        Assert.StartsWith("Level-1 | Bricks: 20 | Time left: 59", NewLevel());
        var bricks = With<BrickController>();
        Assert.Equal(Enumerable.Range(0, 20).Select(i => "Brick-" + i), bricks.Select(b => b.name));
        Assert.Equal("(4, 3.5, 0)", bricks[19].transform.position.ToString());
    }
}
