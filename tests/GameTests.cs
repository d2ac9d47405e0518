/*
 * Runs the game through the host and checks parts of its status line. Each test loads a scene with
 * Load. Load first resets the static time scale and clock, which earlier tests may have changed.
 * The test then plays lines of frame counts, held inputs or clicks through Sees and Host.Play, and
 * sometimes changes components between lines. A frame lasts 0.02 s at time scale 1, so 150 frames
 * are 3 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static Transform Player => GameObject.Find("Player").transform;
    /// <summary>
    /// This is the inactive enemy that the spawner copies. Clones copy its field values, so
    /// changing it changes every enemy spawned afterwards.
    /// </summary>
    static EnemyManager Template => GameObject.Find("Spawner").GetComponent<EnemySpawner>().toSpawn.GetComponent<EnemyManager>();

    static void Load(string scene)
    {
        (Time.timeScale, Time.time) = (1f, 0f);
        Host.Start(scene);
    }

    static void Sees(string line, params string[] parts)
    {
        // Each part is matched as a plain substring, so the spaces around scene names keep " Menu
        // " from matching inside other text.
        var status = Host.Play(line);
        foreach (var part in parts)
            Assert.Contains(part, status);
    }

    [Fact]
    public void IntroShowsTwoScreensThenLoadsTheGame()
    {
        Load("Intro");
        Sees("1", "shown=[First]");
        Host.Play("1, Space");
        Sees("95", "shown=[]");
        Sees("10", "shown=[Second]");
        Host.Play("1, Space");
        Sees("145", " Intro timeScale=1 cursor=None shown=[]");
        Sees("10", " Game ");
    }

    [Theory]
    [InlineData("Menu", "loadIntro", " Intro timeScale=1 ")]
    [InlineData("Game", "loadGame", " Game timeScale=1 ")]
    [InlineData("Menu", "NextScene", " Intro ")]
    [InlineData("Menu", "PreviousScene", " Menu ")]
    [InlineData("Menu", "LoadScene 2", " Game ")]
    [InlineData("Menu", "QuitApp", "quit")]
    public void MenuButtonsLoadScenesInBuildOrderAndQuit(string scene, string button, string status)
    {
        Load(scene);
        // Loading a scene leaves timeScale alone. So an expected timeScale=1 shows that the button
        // itself set it back from this 0.
        Time.timeScale = 0f;
        Sees("click Canvas " + button, status);
        // The quit flag is static and would stop every later Play at once.
        Application.quitRequested = false;
    }

    [Fact]
    public void WalkingMovesWhereThePlayerFacesAndComesToRest()
    {
        Load("Game");
        Sees("26, Vertical=1", "position=(0.0, 0.0, -5.0) walking=True");
        // With no input held, ground friction in Rigidbody slows the player to a stop.
        Sees("50", "position=(0.0, 0.0, -4.0) walking=False");
        Sees("25, Horizontal=-1", "position=(-4.8, 0.0, -4.0) walking=True");
    }

    [Fact]
    public void LookingTurnsThePlayerAndTiltsTheCameraWithinNinetyDegrees()
    {
        Load("Game");
        Sees("1, Mouse Y=-5", "cursor=Locked", "look=(0.0, -0.2, 1.0)");
        Sees("20, Mouse Y=-5", "look=(0.0, -1.0, 0.0)");
        Sees("20, Mouse Y=5", "look=(0.0, 1.0, 0.0)");
        Sees("1, Mouse X=45");
        Sees("26, Vertical=1", "position=(5.0, 0.0, -10.0)");
    }

    [Fact]
    public void ShootingHitsTheEnemyAheadOncePerFireRateUntilItLeavesADrop()
    {
        Load("Game");
        // This is set before the first spawn, so the spawned enemy starts with 150 health.
        Template.maxHealth = Template.health = 150;
        Player.GetComponent<WeaponManager>().range = 15f;
        Sees("156, Fire1", "attacking=True", "enemy(health=150 ", "bar=False");
        Player.GetComponent<WeaponManager>().range = 0f;
        Host.Play("30");
        Sees("1, Fire1", "attacking=True", "enemy(health=100 ", "bar=True");
        Sees("13, Fire1", "attacking=True");
        Sees("3, Fire1", "attacking=False", "enemy(health=100 ");
        Sees("10, Fire1", "enemy(health=50 ");
        Sees("25, Fire1", "damage=50 drops=1");
    }

    [Fact]
    public void EnemiesChaseAndShootThePlayerUntilDefeat()
    {
        Load("Game");
        // A drop that the enemy walks over stays.
        GameObject.Instantiate(Template.ToSpawnWhenDie, new Vector3(0, 0, 5), Quaternion.identity).SetActive(true);
        Sees("155", "enemy(health=100 position=(0.0, 0.0, 9.8)");
        Sees("50", "position=(0.0, 0.0, 6.3)");
        // Within range (10) only once the enemy is near z = 0.
        Sees("85", "health=100 ");
        Sees("10", "health=95 ");
        Sees("40", "health=95 ");
        Sees("10", "health=90 ", "shown=[]", "drops=1");
        Sees("2000", "timeScale=0 cursor=None shown=[Defeat]");
        Sees("click Canvas loadMenu", " Menu timeScale=1 ");
    }

    [Fact]
    public void SpawnerSendsTheFirstEnemyAfterThreeSecondsThenOneEveryFive()
    {
        Load("Game");
        // Counts "enemy(" in each status. The four lines end near t=2.94, 3.14, 7.94 and 8.14, on
        // either side of the 3 s and 8 s marks.
        Assert.Equal([0, 1, 1, 2], new[] { "146", "10", "240", "10" }.Select(line => Host.Play(line).Split("enemy(").Length - 1));
    }

    [Theory]
    [InlineData(101, 0, 0, 50f, "health=83 speed=10 ", "damage=50 ")]
    [InlineData(101, 0, 0, 80f, "health=100 speed=10 ", "damage=50 ")]
    [InlineData(-1, 102, 0, 100f, "health=100 speed=11 ", "damage=50 ")]
    [InlineData(-1, 0, 102, 100f, "health=100 speed=10 ", "damage=53 ")]
    [InlineData(-1, -1, -1, 100f, "health=100 speed=10 ", "damage=50 ")]
    public void PickupGivesHealthSpeedOrDamageByTheChancesAndIsConsumed(int health, int speed, int damage, float before, string player, string weapon)
    {
        Load("Game");
        Player.GetComponent<PlayerManager>().health = before;
        // The player's body and the drop are spheres of radius 0.5. They touch once the player,
        // walking from the respawn at -10, passes z = -9.
        var drop = GameObject.Instantiate(Template.ToSpawnWhenDie, new Vector3(0, 0, -8), Quaternion.identity).GetComponent<ToDrop>();
        drop.gameObject.SetActive(true);
        (drop.chanceDropHealth, drop.chanceDropSpeed, drop.chanceDropDamage) = (health, speed, damage);
        Sees("11, Vertical=1", player, weapon + "drops=0");
    }

    [Fact]
    public void PauseStopsTimeUntilResumeOrMenu()
    {
        Load("Game");
        Sees("2, Tab", "timeScale=0 cursor=None shown=[Pause]");
        // At timeScale 0, deltaTime is 0, so walking leaves the player at the respawn.
        Sees("10, Vertical=1", "position=(0.0, 0.0, -10.0)");
        Sees("click Canvas Resume", "timeScale=1 cursor=Locked shown=[]");
        // The click frame held nothing, so Tab counts as a new press again.
        Host.Play("1, Tab");
        Sees("click Canvas LoadMenu", " Menu timeScale=1 ");
    }

    [Fact]
    public void PlayerStartsAtTheRespawnAndWinsAtTheFinish()
    {
        Load("Game");
        Sees("1", "position=(0.0, 0.0, -10.0)");
        Sees("20, Vertical=-1", "shown=[]");
        Sees("20, Vertical=-1", "cursor=Confined shown=[Victory]");
    }
}
