// The start: does the engine's part. It builds the game's scenes and prefabs in code, loads scene 0,
// then reads the player's input from standard input and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Setup();
        SceneManager.LoadScene(0);
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "click")
                Click(words[1]);
            else
            {
                bool counted = int.TryParse(words.FirstOrDefault(), out int frames);
                Engine.Hold(counted ? words.Skip(1).ToArray() : words);
                for (int i = 0; i < Math.Max(frames, 1) && !Engine.QuitAsked; i++) Engine.Frame();
            }
            if (Engine.QuitAsked)
            {
                Console.WriteLine("The game asked to quit.");
                return;
            }
            Console.WriteLine(Status());
        }
    }

    // Scenes in build order, and the prefabs that Resources.Load finds.
    public static void Setup()
    {
        Engine.Reset();
        Engine.AddScene("Menu", () =>
        {
            new GameObject("Game").AddComponent<Game>();
            new GameObject("Meny").AddComponent<Meny>();
        });
        Engine.AddScene("Loading", () => new GameObject("Loading").AddComponent<loadscript>());
        Engine.AddScene("Kra", Kra);
        Engine.AddPrefab("Bullet", () =>
        {
            var bullet = new GameObject("Bullet");
            bullet.AddComponent<Bullet>();
            Box(bullet, 0.5f, 0.5f, true);
            bullet.AddComponent<SpriteRenderer>();
            return bullet;
        });
        Engine.AddPrefab("Enemy", () => Enemy(0f, 0f));
    }

    // The level: ground from x -10 to 30 with its top at y 0, the hero at 0, an enemy at 6 and one
    // near the ground's right end.
    static void Kra()
    {
        new GameObject("Game").AddComponent<Game>();
        var hero = Body(Thing("Hero", 0f, 0f, "Player"));
        hero.AddComponent<Character>();
        var hitbox = Thing("AT", 2f, 0f, "attackHero", hero.transform);
        Box(hitbox, 2f, 1f, true).enabled = false;
        hitbox.AddComponent<AttackTrigger>();
        Box(Thing("Ground", 10f, -1f), 40f, 1f, false);
        Enemy(6f, 0f);
        Enemy(27f, 0f);
        Box(Thing("checkPoint", 15f, 0f), 1f, 2f, true);
        Box(Thing("DeadZone", 10f, -12f), 200f, 2f, true).gameObject.AddComponent<DEADZONE>();
        Thing("Camera", 0f, 8f).AddComponent<Camera2DFollow>();
        var life = Thing("Life", 0f, 0f);
        life.AddComponent<Text>();
        life.AddComponent<UIlife>();
        new GameObject("Pause").AddComponent<Pause>().UIPause = new GameObject("PauseMenu");
        Set(new GameObject("Dialogs").AddComponent<Dialogs>(), "UIDialog", new GameObject("Dialog"));
    }

    static GameObject Enemy(float x, float y)
    {
        var enemy = Body(Thing("Enemy", x, y, "Enemy"));
        var obstacle = enemy.AddComponent<Obstacle>();
        obstacle.agrDist = 5f;
        obstacle.attackZone = 1.5f;
        Set(enemy.AddComponent<SaveableObject>(), "objectName", "Enemy");
        var hitbox = Thing("Attack", x, y, "attackEnemy", enemy.transform);
        Box(hitbox, 2f, 1f, true);
        hitbox.AddComponent<AttackTrigger>();
        return enemy;
    }

    static GameObject Thing(string name, float x, float y, string tag = "Untagged", Transform parent = null)
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.parent = parent;
        thing.transform.position = new Vector3(x, y);
        return thing;
    }

    static GameObject Body(GameObject thing)
    {
        thing.AddComponent<Rigidbody2D>();
        thing.AddComponent<Animator>();
        thing.AddComponent<SpriteRenderer>();
        Box(thing, 1f, 1f, false);
        return thing;
    }

    // A box standing on its object's position.
    static BoxCollider2D Box(GameObject thing, float width, float height, bool trigger)
    {
        var box = thing.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0f, height / 2f);
        box.isTrigger = trigger;
        return box;
    }

    // What Unity's scene loading does for a private [SerializeField] field.
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    // A UI button: calls Type.Method on the live component of that type.
    public static void Click(string button)
    {
        var name = button.Split('.');
        var type = typeof(Game).Assembly.GetType(name[0]);
        var script = type == null ? null : Object.FindObjectOfType(type);
        if (script) type.GetMethod(name[1]).Invoke(script, null);
        else Console.WriteLine($"no {name[0]} here");
    }

    static string Status()
    {
        var hero = GameObject.FindGameObjectWithTag("Player");
        var parts = new List<string> { SceneManager.GetActiveScene().name };
        if (hero) parts.Add($"hero {Place(hero)} State {State(hero)}");
        var life = GameObject.Find("Life");
        if (life) parts.Add(life.GetComponent<Text>().text);
        parts.AddRange(Engine.Objects.Where(o => o.tag == "Enemy")
            .Select(o => $"enemy {Place(o)} hp {o.GetComponent<Obstacle>().hp} State {State(o)}"));
        var camera = GameObject.Find("Camera");
        if (camera) parts.Add($"camera {Place(camera)}");
        if (GameObject.Find("Pause")) parts.Add(GameObject.Find("PauseMenu") ? "pause menu shown" : "pause menu hidden");
        if (GameObject.Find("Dialogs")) parts.Add(GameObject.Find("Dialog") ? "dialog shown" : "dialog hidden");
        parts.Add($"timeScale {Time.timeScale}");
        return string.Join(" | ", parts);
    }

    static string Place(GameObject o) => $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";
    static int State(GameObject o) => o.GetComponent<Animator>().GetInteger("State");
}
