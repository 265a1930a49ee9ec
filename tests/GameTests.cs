/*
 * Drives the game through Program.Step, as the console loop does, then checks the returned screen
 * text and the objects left in Engine.objects. Each test starts from a fresh scene by loading
 * MainMenu, often through NewLevel. Engine, Input, Time, Application and GunController.AmmoCount
 * are static and carry over between tests, so a test sets the values it asserts on before using
 * them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the engine's state is static. Each test drives the game as `dotnet run` does.
public class GameTests
{
    /// <summary>
    /// Aggregate drops each earlier result, so this returns the screen after the last line only, or
    /// "" when no lines are given.
    /// </summary>
    static string Play(params string[] lines) => lines.Aggregate("", (_, line) => Program.Step(line));

    // From the menu into Level-1, past the frame whose Start builds the wall and the bricks' own Start.
    static string NewLevel()
    {
        SceneManager.LoadScene("MainMenu");
        return Play("click Start", "", "");
    }

    /// <summary>
    /// Prefabs are removed from Engine.objects, so only scene objects and their clones are found,
    /// inactive ones included, in creation order.
    /// </summary>
    static List<GameObject> With<T>() => Engine.objects.Where(o => o.GetComponent<T>() != null).ToList();

    [Fact]
    public void MainMenuStartsLevelOneWithAmmoRefilledAndQuits()
    {
        // Zero here shows that starting the level refills the ammo to 20 rather than carrying the
        // static count over.
        GunController.AmmoCount = 0;
        SceneManager.LoadScene("MainMenu");
        Assert.StartsWith("Level-1", Play("click Start", ""));
        Assert.Contains("Ammo: 20", Program.Screen());
        // Quit only sets this static flag, so it is reset first for the assert to prove that this
        // click set it.
        Application.isQuitting = false;
        SceneManager.LoadScene("MainMenu");
        Program.Step("click Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LevelBuildsItsWallAndLabels()
    {
        // Build gives the wall a maxTime of 60 and each Frame is one second, so after NewLevel's
        // frames the label is expected to read 59.
        Assert.StartsWith("Level-1 | Bricks: 20 | Time left: 59", NewLevel());
        var bricks = With<BrickController>();
        Assert.Equal(Enumerable.Range(0, 20).Select(i => "Brick-" + i), bricks.Select(b => b.name));
        Assert.Equal("(4, 3.5, 0)", bricks[19].transform.position.ToString());
    }

    [Fact]
    public void TimeCountsDownWhileUnpausedThenGoesToMainMenu()
    {
        NewLevel();
        // The Escape frame is still expected to count down, and the paused frame after it to leave
        // the time at 58.
        Assert.Contains("Time left: 58", Play("Escape"));
        Assert.Contains("Time left: 58", Play(""));
        Program.Step("click Resume");
        // After Resume the count runs on, and the scene is expected to switch once the remaining
        // time runs out.
        for (int i = 0; i < 57; i++) Program.Step("");
        Assert.StartsWith("MainMenu", Program.Step(""));
    }

    [Fact]
    public void FallenBricksGoAndAClearedWallMovesOn()
    {
        NewLevel();
        var bricks = With<BrickController>();
        // A y of -60 is taken as having fallen; the brick is expected to leave Engine.objects that
        // frame, with the label dropping to 19 only on the next.
        bricks[0].transform.position = new Vector3(0, -60, 0);
        Program.Step("");
        Assert.DoesNotContain(bricks[0], Engine.objects);
        Assert.Contains("Bricks: 19", Program.Step(""));
        bricks.ForEach(b => b.transform.position = new Vector3(0, -60, 0));
        Assert.StartsWith("Level-2", Play("", ""));
        Play("", "");
        With<BrickController>().ForEach(b => b.transform.position = new Vector3(0, -60, 0));
        Assert.StartsWith("MainMenu", Play("", ""));
    }

    [Fact]
    public void FireShootsAlongTheGunAtItsPowerUnlessPaused()
    {
        NewLevel();
        Assert.Contains("Ammo: 19", Program.Step("Fire1"));
        // The bullet prefab is outside Engine.objects, so the one match is the fired clone.
        var bullet = With<Rigidbody>().Single();
        Assert.Same(With<GunController>().Single().transform, bullet.transform.parent);
        // The gun's forward is (0, 0, 1), scaled by the power of 1000 set in Build.
        Assert.Equal(new Vector3(0, 0, 1000), bullet.GetComponent<Rigidbody>().force);
        Program.Step("Escape");
        Assert.Contains("Ammo: 19", Program.Step("Fire1"));
    }

    [Fact]
    public void FallenBulletGoes()
    {
        NewLevel();
        Play("Fire1", "");
        var bullet = With<Rigidbody>().Single();
        bullet.transform.position = new Vector3(0, -60, 0);
        Program.Step("");
        Assert.Empty(With<Rigidbody>());
    }

    [Fact]
    public void NoAmmoWithBricksStandingIsGameOver()
    {
        NewLevel();
        // Firing the last shot still shows Level-1, and game over is expected on the following
        // frame.
        GunController.AmmoCount = 1;
        Assert.StartsWith("Level-1", Program.Step("Fire1"));
        Assert.StartsWith("GameOver | Main menu | Quit", Program.Step(""));
        Assert.StartsWith("MainMenu", Program.Step("click Main menu"));
    }

    [Fact]
    public void AxesMoveTheGunAndRPutsItBack()
    {
        NewLevel();
        // From the start (2, 1, -10), a speed of 1 and a deltaTime of 1 move the gun one unit on
        // each axis.
        Assert.EndsWith("Gun (3, 0, -10)", Program.Step("Horizontal=1, Vertical=-1"));
        Assert.EndsWith("Gun (2, 1, -10)", Program.Step("r, Horizontal=1"));
    }

    [Fact]
    public void EscapePausesAndItsButtonsResumeRestartAndQuit()
    {
        NewLevel();
        Assert.Contains("Resume | Restart | Quit", Program.Step("Escape"));
        // While paused, the held axis is expected to leave the gun where it was.
        Assert.EndsWith("Gun (2, 1, -10)", Program.Step("Horizontal=1"));
        Assert.DoesNotContain("Resume", Program.Step("click Resume"));
        Assert.EndsWith("Gun (3, 1, -10)", Program.Step("Horizontal=1"));
        var wall = With<WallController>().Single();
        Program.Step("Escape");
        Assert.StartsWith("Level-1 | Bricks: 20 | Time left: 60", Play("click Restart", ""));
        // LoadScene clears Engine.objects, so the old wall is gone after Restart.
        Assert.DoesNotContain(wall, Engine.objects);
        Application.isQuitting = false;
        Play("Escape", "click Quit");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void ScrollWheelChangesPowerByAHundred()
    {
        NewLevel();
        Assert.Contains("Power: 1100", Program.Step("Mouse ScrollWheel=1"));
        Assert.Contains("Power: 1000", Program.Step("Mouse ScrollWheel=-1"));
    }
}
