using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays one level with scripted input, frame by frame, and prints a line whenever the scripts'
/// own state changes: checkpoint, scrolls, the infected's hp bar and death, the NPC, health,
/// knockback, the player's visibility and the score.
/// </summary>
public static class Program
{
    static PlayerController player;
    static _GameManager gameManager;
    static InfectedBehavior infected;
    static readonly List<KeyValuePair<string, Func<string>>> watched = new List<KeyValuePair<string, Func<string>>>();
    static readonly Dictionary<string, string> seen = new Dictionary<string, string>();

    public static int Main()
    {
        Host.Reset();
        SceneManager.sceneLoaded += (scene, mode) => BuildLevel();
        SceneManager.LoadScene("Beta_01");
        Engine.Step();
        Engine.Step();
        Watch("checkpoint", () =>
        {
            Checkpoint lit = gameManager.currentCheckPoint.GetComponent<Checkpoint>();
            return gameManager.currentCheckPoint.name + (lit != null && lit.lampOn.activeSelf ? " (lamp on)" : "");
        });
        Watch("scrolls collected", () => ScoreManager.Collectables.ToString());
        Watch("infected hp bar", () => infected ? (infected.slider.activeSelf ? "shown" : "hidden") : "gone");
        Watch("infected broken", () => !infected ? "removed" : infected.attacked
            ? "yes, hp bar at " + infected.slider.GetComponent<UnityEngine.UI.Slider>().value.ToString("F0")
                + ", leaves in the level " + GameObject.FindGameObjectsWithTag("Leaf").Length : "no");
        Watch("NPCs", () => UnityEngine.Object.FindObjectsOfType<NPCBehavior>().Length.ToString());
        Watch("health", () => HealthManager.playerHealth.ToString());
        Watch("knocked back", () => player.knockBack ? "yes, velocity " + player.GetComponent<Rigidbody2D>().velocity : "no");
        Watch("player shown", () => player.gameObject.activeSelf.ToString());
        Watch("score", () => ScoreManager.score.ToString());
        Report("level " + SceneManager.GetActiveScene().name + " started");

        // Walk right through the checkpoint and the scroll.
        Input.SetAxis("Horizontal", 1f);
        Until(() => player.transform.position.x >= 25f, 3f);
        Input.SetAxis("Horizontal", 0f);

        // Aim at the infected and suck until it breaks.
        Host.AimAt(infected.transform.position);
        Input.SetKey(KeyCode.Mouse1, true);
        Until(() => { Host.AimAt(infected.transform.position); return infected.attacked; }, 5f);
        Input.SetKey(KeyCode.Mouse1, false);

        // The freed NPC walks off screen and the infected is removed.
        Until(() => !infected && UnityEngine.Object.FindObjectsOfType<NPCBehavior>().Length == 0, 10f);

        // Walk down into the thorn.
        float health = HealthManager.playerHealth;
        Input.SetAxis("Vertical", -1f);
        Until(() => HealthManager.playerHealth < health, 2f);
        Input.SetAxis("Vertical", 0f);
        Until(() => false, 0.5f);

        // Backspace: respawn at the checkpoint.
        Host.Tap(KeyCode.Backspace);
        Until(() => false, 2f);
        Report("run over");
        return 0;
    }

    static void BuildLevel()
    {
        player = Host.Level(new Vector3(0f, 0f, 0f));
        gameManager = UnityEngine.Object.FindObjectOfType<_GameManager>();
        Host.Checkpoint(new Vector3(10f, 0f, 0f));
        Host.Scroll(new Vector3(20f, 0f, 0f));
        infected = Host.Infected(new Vector3(38f, 0f, 0f));
        Host.Thorn(new Vector3(25f, -12f, 0f));
    }

    static void Watch(string name, Func<string> probe)
    {
        watched.Add(new KeyValuePair<string, Func<string>>(name, probe));
        seen[name] = probe();
    }

    /// <summary>Steps frames until the condition holds or the time runs out, reporting each change.</summary>
    static void Until(Func<bool> done, float seconds)
    {
        for (float t = 0f; t < seconds && !done(); t += 1f / 60f)
        {
            Engine.Step();
            foreach (var probe in watched)
            {
                string now = probe.Value();
                if (now != seen[probe.Key]) Report(probe.Key + ": " + now);
                seen[probe.Key] = now;
            }
        }
    }

    static void Report(string what)
    {
        Vector3 p = player.transform.position;
        Console.WriteLine("[{0,6:F2}s] {1,-52} | player ({2:F1}, {3:F1}) health {4} score {5} scrolls {6}/{7}",
            Time.time, what, p.x, p.y, HealthManager.playerHealth, ScoreManager.score,
            ScoreManager.Collectables, ScoreManager.CollectablesInScene);
    }
}
