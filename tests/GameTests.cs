using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, played on the example's scenes: the level "Kra" has ground from x -10 to 30,
// the hero at 0 and enemies at 6 and 27.
public class GameTests
{
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(log);
        Program.Setup();
    }

    static void Play(int frames, params string[] held)
    {
        Engine.Hold(held);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static GameObject Level()
    {
        SceneManager.LoadScene(2);
        Play(1);
        return GameObject.FindGameObjectWithTag("Player");
    }

    static Obstacle[] Enemies => Engine.Objects.Select(o => o.GetComponent<Obstacle>()).Where(o => o).ToArray();
    static string Life => GameObject.Find("Life").GetComponent<Text>().text;
    static int State(Component c) => c.GetComponent<Animator>().GetInteger("State");
    static void Put(Component c, float x) => c.transform.position = new Vector3(x, 0f);

    [Fact]
    public void HeroWalksAndSprints()
    {
        var hero = Level().GetComponent<Character>();
        Play(50, "Horizontal=-1");
        Assert.Equal(-3f, hero.transform.position.x, 3);
        Assert.True(hero.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(1, State(hero));
        Play(25, "Horizontal=-1", "LShift");
        Assert.Equal(-6.3f, hero.transform.position.x, 3);
    }

    [Fact]
    public void HeroJumpsOnlyFromTheGround()
    {
        var hero = Level();
        Play(1, "Jump");
        Play(20);
        Assert.True(hero.transform.position.y > 2f);
        Play(1, "Jump");
        Play(140);
        Assert.Equal(0f, hero.transform.position.y, 3);
    }

    [Fact]
    public void MeleeHitboxHurtsTheEnemyInFront()
    {
        var hero = Level();
        var enemy = Enemies[0];
        var hitbox = GameObject.Find("AT").GetComponent<BoxCollider2D>();
        Put(hero.transform, 4f);
        Play(2, "Fire1");
        Assert.True(hitbox.enabled);
        Assert.Equal(6.02f, hitbox.transform.position.x, 3);
        Assert.Equal(2, State(hero.transform));
        Assert.Equal(1, enemy.hp);
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.y > 0f);
        Play(1);
        Assert.False(hitbox.enabled);
        Play(2, "Fire1");
        Play(1);
        Assert.False(enemy);
        Play(1, "Horizontal=-1", "Fire1");
        Assert.True(hitbox.transform.position.x < hero.transform.position.x - 2f);
    }

    [Fact]
    public void EnemyHitboxCostsALifeAndTheHeroRespawnsBelowZero()
    {
        var hero = Level().GetComponent<Character>();
        Put(hero, 5.5f);
        Play(1);
        Assert.Equal("Life:4", Life);
        Assert.True(hero.GetComponent<Rigidbody2D>().velocity.y > 0f);
        for (int i = 0; i < 4; i++) hero.ReceiveDamage();
        Play(1);
        Assert.Equal("Life:0", Life);
        Assert.Equal(5.5f, hero.transform.position.x);
        hero.ReceiveDamage();
        Play(1);
        Assert.Equal("Life:5", Life);
        Assert.Equal(0f, hero.transform.position.x);
    }

    [Fact]
    public void DeadZoneSendsTheHeroToItsSpawnPointOrCheckpointAndDestroysTheRest()
    {
        var hero = Level();
        Put(hero.transform, 31f);
        Play(80);
        Assert.Equal(Vector3.zero, hero.transform.position);
        Put(hero.transform, 14f);
        Play(10, "Horizontal=1");
        Put(hero.transform, 31f);
        Play(80);
        Assert.InRange(hero.transform.position.x, 14f, 15f);
        var enemy = Enemies[1];
        Put(enemy, 40f);
        Play(80);
        Assert.False(enemy);
    }

    [Fact]
    public void EnemyChasesAttacksWalksHomeAndStopsAtTheLedge()
    {
        var hero = Level();
        var enemy = Enemies[0];
        Put(hero.transform, 2f);
        Play(50);
        Assert.Equal(5f, enemy.transform.position.x, 1);
        Assert.Equal(1, State(enemy));
        Put(hero.transform, 4f);
        Play(1);
        Assert.Equal(2, State(enemy));
        Put(hero.transform, -5f);
        Play(100);
        Assert.Equal(6f, enemy.transform.position.x, 3);
        for (int i = 0; i < 150; i++)
        {
            Put(hero.transform, 31.5f);
            Play(1);
        }
        Assert.InRange(Enemies[1].transform.position.x, 29f, 29.5f);
    }

    [Fact]
    public void BulletFliesDamagesAnEnemyAndExpires()
    {
        Level();
        var bullet = Object.Instantiate(Resources.Load<Bullet>("Bullet"), new Vector3(2f, 0f), Quaternion.identity);
        bullet.Direction = Vector3.right;
        Play(10);
        Assert.Equal(4f, bullet.transform.position.x, 3);
        Play(10);
        Assert.False(bullet);
        Assert.Equal(1, Enemies[0].hp);
        bullet = Object.Instantiate(Resources.Load<Bullet>("Bullet"), new Vector3(2f, 0f), Quaternion.identity);
        bullet.Direction = Vector3.right * -1f;
        Play(65);
        Assert.True(bullet);
        Play(10);
        Assert.False(bullet);
    }

    [Fact]
    public void SaveAndLoadBringBackTheEnemiesAndLives()
    {
        var hero = Level().GetComponent<Character>();
        Put(Enemies[0], 20f);
        hero.ReceiveDamage();
        Play(1, "R");
        var save = XDocument.Load(Path.Combine(Application.persistentDataPath, "testsave.xml")).Root;
        Assert.Equal("4", save.Attribute("Life").Value);
        Assert.Equal("Kra", save.Attribute("Level").Value);
        Assert.Equal(new[] { "Enemy 20", "Enemy 27" }, save.Elements("instance").Select(i => i.Value + " " + i.Attribute("x").Value));
        Play(1, "L");
        Play(10);
        Assert.Equal("Life:4", Life);
        Assert.Equal(new[] { 20f, 27f }, Enemies.Select(e => e.transform.position.x));
        Engine.LoadSeconds = 0.3f;
        Play(1, "L");
        Play(30);
        Assert.Equal("Life:4", Life);
        Assert.Equal(new[] { 20f, 27f }, Enemies.Select(e => e.transform.position.x));
        foreach (var enemy in Enemies) Object.Destroy(enemy.gameObject);
        Play(1, "R");
        Play(1, "L");
        Play(30);
        Assert.Equal("Life:4", Life);
        File.Delete(Path.Combine(Application.persistentDataPath, "testsave.xml"));
        Play(1, "L");
        Play(30);
        Assert.Contains("level load failed", log.ToString());
        Assert.Equal("Life:5", Life);
        Assert.Equal(new[] { 6f, 27f }, Enemies.Select(e => e.transform.position.x));
    }

    [Fact]
    public void PauseStopsTimeAndOnlyThenRestartsOrGoesToTheMenu()
    {
        var hero = Level();
        Assert.False(GameObject.Find("Dialog"));
        Program.Click("Pause.Restart");
        Program.Click("Pause.Main");
        Assert.Equal("Kra", SceneManager.GetActiveScene().name);
        Play(1, "P");
        Assert.True(GameObject.Find("PauseMenu"));
        Play(10, "Horizontal=1");
        Assert.Equal(0f, hero.transform.position.x);
        Assert.Equal(0f, Time.timeScale);
        Play(1, "P");
        Assert.False(GameObject.Find("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
        Play(1);
        Play(1, "P");
        Program.Click("Pause.Resume");
        Play(1);
        Assert.Equal(1f, Time.timeScale);
        Play(1, "P");
        Program.Click("Pause.Restart");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Play(2);
        Play(1, "P");
        Program.Click("Pause.Main");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuStartsTheGameThroughTheLoadingScene()
    {
        SceneManager.LoadScene(0);
        Program.Click("Game.StartGame");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Play(2);
        Assert.Equal("Kra", SceneManager.GetActiveScene().name);
        Assert.Contains("Complite", log.ToString());
    }

    [Theory]
    [InlineData("Game.Exit")]
    [InlineData("Meny.Exit")]
    [InlineData("Pause.Exit")]
    [InlineData("Escape")]
    public void EachExitQuits(string exit)
    {
        SceneManager.LoadScene(exit == "Meny.Exit" ? 0 : 2);
        Play(1);
        if (exit == "Escape") Play(1, "Escape");
        else Program.Click(exit);
        Assert.True(Engine.QuitAsked);
    }

    [Fact]
    public void CameraFollowsFromAboveAndLeadsASprint()
    {
        var hero = Level();
        var camera = GameObject.Find("Camera");
        Play(60, "Horizontal=-1", "LShift");
        Play(100);
        Assert.Equal(8f, camera.transform.position.y - hero.transform.position.y, 1);
        Assert.True(camera.transform.position.x < hero.transform.position.x - 1f);
    }
}
