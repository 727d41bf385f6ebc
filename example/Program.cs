// The console host: it does the engine's part for Idle_game. It creates the game with its texts, calls
// Start, runs about 60 frames a second and presses each typed command on the game's buttons.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const BindingFlags privateMethod = BindingFlags.NonPublic | BindingFlags.Instance;

    // Creates the game with its five texts and its ten price texts, then calls Start as the engine does.
    public static Idle_game CreateGame()
    {
        var game = new Idle_game
        {
            textTotal = new Text(),
            textTotalParSec = new Text(),
            textPerClick = new Text(),
            textMultiplicateur = new Text(),
            textAddMultiplicateur = new Text(),
            prixs = Enumerable.Range(0, 10).Select(i => new Text()).ToArray()
        };
        typeof(Idle_game).GetMethod("Start", privateMethod).Invoke(game, null);
        return game;
    }

    // Runs one frame that lasted the given seconds.
    public static void RunFrame(Idle_game game, float seconds)
    {
        Time.deltaTime = seconds;
        typeof(Idle_game).GetMethod("Update", privateMethod).Invoke(game, null);
    }

    public static void Main()
    {
        var game = CreateGame();
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string typed;
            while ((typed = Console.ReadLine()) != null)
                lines.Add(typed.Trim());
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        while (!lines.IsCompleted && !Application.quitRequested)
        {
            // At most one line is pressed a frame, before the frame's Update.
            bool pressed = lines.TryTake(out string line) && Press(game, line);
            RunFrame(game, (float)clock.Elapsed.TotalSeconds);
            clock.Restart();
            if (pressed)
                Show(game);
            Thread.Sleep(16);
        }
    }

    // Presses the button that the line names; false, with the list of commands, for any other line.
    static bool Press(Idle_game game, string line)
    {
        if (line == "click")
            game.WhenClick();
        else if (line == "restart")
            game.Restart();
        else if (line.StartsWith("buy ") && int.TryParse(line.Substring(4), out int n) && n >= 0 && n <= 9)
            game.AddAutoMoney(n);
        else if (line != "")
        {
            Console.WriteLine("commands: click, buy N (N from 0 to 9), restart, or an empty line to look");
            return false;
        }
        return true;
    }

    static void Show(Idle_game game)
    {
        Console.WriteLine($"total {game.textTotal.text} | per second {game.textTotalParSec.text} | per click " +
                          $"{game.textPerClick.text} | multiplier {game.textMultiplicateur.text} | " +
                          $"restart adds {game.textAddMultiplicateur.text}");
        Console.WriteLine(string.Join(" | ", game.prixs.Select((prix, i) => $"buy {i}: {prix.text}")));
    }
}
