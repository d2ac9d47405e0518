// The game's host, in place of the Unity editor's scenes and player: builds them, plays typed input.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game starts in the scene named by the first argument, else Menu. The exit code is 1 when
// that name is not one of the scenes registered in Host, because no scene then becomes active.
if (!Host.Start(args.Length > 0 ? args[0] : "Menu"))
    return 1;
// One status line is written per input line. The loop ends at end of input or once a script has
// asked to quit.
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
    Console.WriteLine(Host.Play(line));
return 0;

public static class Host
{
    /// <summary>
    /// Registration order is the build order, so Menu, Intro and Game get indexes 0, 1 and 2 for
    /// loads by number, as in "LoadScene 2". The static constructor runs before Start first uses
    /// SceneManager.
    /// </summary>
    static Host() => SceneManager.scenes.AddRange([("Menu", Menu), ("Intro", Intro), ("Game", Game)]);

    public static bool Start(string scene)
    {
        // LoadScene only schedules the scene. The frame stepped next builds it at the frame's end,
        // so the new scene's Start methods run in the first frame that Play steps.
        SceneManager.LoadScene(scene);
        PlayerLoop.Step();
        // This is still -1 when the name was unknown and no scene was loaded before.
        return SceneManager.GetActiveScene().buildIndex >= 0;
    }

    // Plays "N, input, …" or "click Object Method [number]" and answers with the status.
    public static string Play(string line)
    {
        // Both splits are made. "click Canvas LoadScene 2" uses the words, and "26, Vertical=1"
        // uses the comma parts, stepping 26 frames with the Vertical axis held at 1.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var inputs = line.Split(',').Select(i => i.Trim()).ToArray();
        try
        {
            bool click = words.Length is 3 or 4 && words[0] == "click";
            if (click)
                (GameObject.Find(words[1]) ?? throw new ArgumentException($"no active {words[1]}")).SendMessage(words[2], words[3..].Select(w => (object)int.Parse(w)).ToArray());
            // A click is followed by one frame with nothing held, so scene loads and other
            // end-of-frame work take effect before the status is read. A first part that is not a
            // number throws and is reported. A count of 0 or less steps no frame.
            for (int n = click ? 1 : int.Parse(inputs[0]); n > 0 && !Application.quitRequested; n--)
                PlayerLoop.Step(inputs[1..]);
        }
        catch (Exception e)
        {
            // Methods reached through SendMessage run by reflection, which wraps their exceptions,
            // so the inner message is the script's own.
            return $"? {(e.InnerException ?? e).Message}";
        }
        return Application.quitRequested ? "quit" : Status();
    }

    static string Status()
    {
        // Only these names are reported, in this order, and only while active in the hierarchy.
        // Hidden screens and children of hidden objects are left out.
        var shown = string.Join(" ", new[] { "First", "Second", "Pause", "Defeat", "Victory" }.Where(s => GameObject.Find(s) != null));
        var status = $"t={Time.time:F2} {SceneManager.GetActiveScene().name} timeScale={Time.timeScale} cursor={Cursor.lockState} shown=[{shown}]";
        // Menu and Intro have no Player, so their status stops at the scene fields.
        if (GameObject.Find("Player")?.GetComponent<PlayerManager>() is not PlayerManager p)
            return status;
        var anim = p.GetComponent<Animator>();
        status += $" health={p.health} speed={p.speed} position={p.transform.position} walking={anim.GetBool("isWalking")} attacking={anim.GetBool("isAttacking")}"
            + $" look={GameObject.Find("Main Camera").transform.forward} damage={p.GetComponent<WeaponManager>().damage}";
        // Inactive objects are skipped, so the hidden enemy and drop templates are never counted,
        // only their active clones.
        foreach (var e in GameObject.FindObjectsOfType<EnemyManager>())
            status += $" enemy(health={e.health} position={e.transform.position} bar={e.healthBar.gameObject.activeSelf})";
        return status + $" drops={GameObject.FindObjectsOfType<ToDrop>().Length}";
    }

    static GameObject Make(string name, Transform parent = null, float y = 0, float z = 0, bool shown = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        (g.transform.parent, g.transform.localPosition) = (parent, new Vector3(0, y, z));
        g.SetActive(shown);
        return g;
    }

    static void Menu()
    {
        // Both behaviours sit on the one Canvas, so a click reaches whichever of them has the
        // method.
        Make("Canvas").AddComponent<LoadScene>().gameObject.AddComponent<UITools>();
    }

    static void Intro()
    {
        var intro = Make("Canvas").AddComponent<IntroManager>();
        intro.first = Make("First", intro.transform, shown: false);
        intro.second = Make("Second", intro.transform, shown: false);
    }

    static void Game()
    {
        var player = Make("Player", tag: "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        player.AddComponent<WeaponManager>();
        var playerManager = player.AddComponent<PlayerManager>();
        Make("Body", player.transform).AddComponent<Collider>();
        // Inside the body's collider, which the camera's rays then pass through.
        var cam = Make("Main Camera", player.transform, y: 0.4f).AddComponent<Camera>();
        cam.gameObject.AddComponent<CameraRotationFPS>().player = player.transform;

        var canvas = Make("Canvas").transform;
        canvas.gameObject.AddComponent<LoadScene>();
        playerManager.healthBar = Make("Health", canvas).AddComponent<Slider>();
        // The same hidden Pause object is given to both PauseMenu and PlayerManager.
        playerManager.pause = canvas.gameObject.AddComponent<PauseMenu>().pauseMenuUi = Make("Pause", canvas, shown: false);
        playerManager.defeat = Make("Defeat", canvas, shown: false);

        // Both templates stay hidden. A clone copies activeSelf, so it starts hidden as well.
        var drop = Make("Drop", shown: false).AddComponent<ToDrop>().gameObject;
        drop.AddComponent<Collider>();
        var enemy = Make("Enemy", shown: false).AddComponent<EnemyManager>();
        enemy.gameObject.AddComponent<Collider>();
        enemy.gameObject.AddComponent<NavMeshAgent>();
        enemy.healthBar = Make("Health", enemy.transform, y: 1.5f, shown: false).AddComponent<Slider>();
        // The drop lies outside the enemy's hierarchy, so Instantiate leaves each enemy clone
        // pointing at this same template.
        enemy.ToSpawnWhenDie = drop;

        // The spawner sits at z 10. The respawn at -10 is where the player starts, and the finish
        // is at -22.
        Make("Spawner", z: 10).AddComponent<EnemySpawner>().toSpawn = enemy.gameObject;
        Make("Respawn", z: -10, tag: "Respawn").AddComponent<Tools>();
        // Victory is a hidden child of the UI canvas, handed to the finish's Tools.
        Make("Finish", z: -22, tag: "Finish").AddComponent<Tools>().canvas = Make("Victory", canvas, shown: false);
    }
}
