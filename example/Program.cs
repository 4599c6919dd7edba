// The start program: it does the engine host's part. It loads the main menu, reads the player's
// input as lines on standard input, runs the frames and prints what the player sees and hears.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "lines: hold KEY[+KEY] SECONDS [DX DY] | press KEY | mouse DX DY SECONDS | wait SECONDS | click BUTTON | show OBJECT";

    public static void Main()
    {
        Scenes.Start(0);
        Console.WriteLine(Usage);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }

    /// <summary>
    /// Does one line of the player's input and returns the status line.
    /// </summary>
    public static string Play(string line)
    {
        Host.Heard.Clear();
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
        switch (w.FirstOrDefault())
        {
            case "hold":
                KeyCode[] keys = w[1].Split('+').Select(k => Enum.Parse<KeyCode>(k)).ToArray();
                Array.ForEach(keys, Host.Press);
                Host.MoveMouse(w.Length > 4 ? Number(3) : 0, w.Length > 4 ? Number(4) : 0);
                Host.Run(Number(2));
                Host.MoveMouse(0, 0);
                Array.ForEach(keys, Host.Release);
                break;
            case "press":
                Host.Press(Enum.Parse<KeyCode>(w[1]));
                Host.Frame();
                Host.Release(Enum.Parse<KeyCode>(w[1]));
                break;
            case "mouse":
                Host.MoveMouse(Number(1), Number(2));
                Host.Run(Number(3));
                Host.MoveMouse(0, 0);
                break;
            case "wait":
                Host.Run(Number(1));
                break;
            case "click":
                Button button = Host.Objects.Where(g => g.activeInHierarchy && g.name == w[1]).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                {
                    return "no button " + w[1] + " is open";
                }
                Host.Click(button);
                Host.Frame();
                break;
            case "show":
                GameObject shown = Host.Objects.FirstOrDefault(g => g.name == w[1]);
                if (shown == null)
                {
                    return "no object " + w[1];
                }
                Console.WriteLine($"{shown.name}: position {shown.transform.position}, rotation {shown.transform.eulerAngles}, active {shown.activeInHierarchy}");
                foreach (MonoBehaviour script in shown.GetComponents<MonoBehaviour>())
                {
                    Console.WriteLine("  " + script.GetType().Name + ": " + string.Join(", ", script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Select(f => f.Name + "=" + (f.GetValue(script) is Array a ? "[" + string.Join(" ", a.Cast<object>()) + "]" : f.GetValue(script)))));
                }
                break;
            default:
                return Usage;
        }
        GameObject player = GameObject.Find("Player");
        PlayerHealth health = player != null ? player.GetComponent<PlayerHealth>() : null;
        PickUp pickUp = UnityEngine.Object.FindObjectOfType<PickUp>();
        string seen = string.Join(" ", Host.Objects.Where(g => g.activeInHierarchy && (g.name.EndsWith("Menu") || g.name.StartsWith("Tutorial_") || g.name.StartsWith("Dialogue_") || g.name == "HoverText")).Select(g => g.name));
        string status = $"[{UnityEngine.SceneManagement.SceneManager.GetActiveScene().name} t={Time.time:F2}]";
        if (health != null)
        {
            status += $" player {player.transform.position} HP {health.currentPlayerHP}/{health.maxPlayerHP} holding {(pickUp.objectHolding != null ? pickUp.objectHolding.name : "-")}"
                + $" view {pickUp.transform.eulerAngles} shake {pickUp.transform.localPosition.magnitude:F3}";
        }
        return status + $" | seen: {seen} | heard: {string.Join(" ", Host.Heard)}";
    }
}
