// The start: plays the host's part. It builds each scene's objects as the game's scenes hold them,
// feeds each typed line to the scripts as one frame and prints what the screen shows.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// A labelled object that calls a script's method when pressed.
public class Button : MonoBehaviour
{
    public Action onClick;
}

public static class Program
{
    public static void Main()
    {
        SceneManager.LoadScene("MainMenu");
        Console.WriteLine(Screen());
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Step(line));
        }
    }

    // "click LABEL" presses a shown button; any other line is one frame holding its comma-separated
    // keys and buttons (r, Escape, Fire1) and axes (Horizontal=1, Mouse ScrollWheel=-1).
    public static string Step(string line)
    {
        if (line.StartsWith("click "))
        {
            Engine.objects.Select(o => o.GetComponent<Button>())
                .FirstOrDefault(b => b != null && b.gameObject.activeSelf && b.GetComponent<Text>().text == line.Substring(6))?.onClick();
            return Screen();
        }
        Input.held.Clear();
        foreach (var item in line.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var pair = item.Split('=');
            Input.held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
        }
        Engine.Frame();
        return Screen();
    }

    // The active scene's name, each shown label, and in a level the gun's position.
    public static string Screen()
    {
        var shown = Engine.objects.Where(o => o.activeSelf).ToList();
        var texts = shown.Select(o => o.GetComponent<Text>()?.text).Where(t => !string.IsNullOrEmpty(t)).Prepend(SceneManager.GetActiveScene().name);
        var gun = shown.FirstOrDefault(o => o.GetComponent<GunController>() != null);
        return string.Join(" | ", gun == null ? texts : texts.Append("Gun " + gun.transform.position));
    }

    public static void Build(string scene)
    {
        if (scene.StartsWith("Level-"))
        {
            var brick = Prefab("Brick");
            brick.AddComponent<BrickController>();
            Set(new GameObject("Wall").AddComponent<WallController>(),
                ("brick_prefab", brick), ("maxTime", 60), ("bricksText", Label()), ("timeText", Label()));
            var bullet = Prefab("Bullet");
            var body = bullet.AddComponent<Rigidbody>();
            bullet.AddComponent<BulletController>();
            var gun = new GameObject("Gun");
            gun.transform.position = new Vector3(2, 1, -10);
            var controller = gun.AddComponent<GunController>();
            var buttons = new[] { Button("Resume", controller.resumeGame), Button("Restart", controller.restartLevel), Button("Quit", controller.quitGame) };
            foreach (var button in buttons) button.SetActive(false);
            Set(controller, ("speed", 1f), ("power", 1000f), ("gun", gun.transform), ("bullet", body),
                ("buttons", buttons), ("ammoText", Label()), ("powerText", Label()));
        }
        else
        {
            var menu = new GameObject("Menu").AddComponent<MainMenuController>();
            if (scene == "MainMenu") Button("Start", menu.StartGame);
            else Button("Main menu", menu.MainMenu);
            Button("Quit", menu.QuitGame);
        }
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        Engine.objects.Remove(prefab);
        return prefab;
    }

    static Text Label() => new GameObject("Label").AddComponent<Text>();

    static GameObject Button(string label, Action onClick)
    {
        var button = new GameObject(label);
        button.AddComponent<Text>().text = label;
        button.AddComponent<Button>().onClick = onClick;
        return button;
    }

    // Sets a script's [SerializeField] fields, as the engine's loader does from the scene.
    static void Set(MonoBehaviour script, params (string name, object value)[] fields)
    {
        foreach (var (name, value) in fields)
        {
            script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        }
    }
}
