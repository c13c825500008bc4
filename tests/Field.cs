// Test helper for the run: starts a run in the Game scene and walks the player with the arrow keys
// over the generated field (ground and crystal cells only) to the nearest cell that fits.
using System;
using System.Collections.Generic;
using EngineStandIn;
using UnityEngine;

static class Field
{
    public static LevelGenerator Generator => Toolbox.GetManager<LevelGenerator>();
    public static PlayerController Player => Toolbox.GetManager<PlayerController>();
    public static LevelData Level => Toolbox.Instance.GetBind<LevelData>();
    public static HealthData Health => Toolbox.Instance.GetBind<HealthData>();
    public static ScoreData Score => Toolbox.Instance.GetBind<ScoreData>();

    /// <summary>A first launch with the policy accepted, the control group set, then Play.</summary>
    public static void StartRun(int group = 4)
    {
        Play.StartAccepted();
        BaseSingltone<MyGroupVariable>.Instance.Value = group;
        Driver.Click("Play");
        Driver.Wait(1);
    }

    /// <summary>Starts runs until the generated field fits.</summary>
    public static void StartRunWhere(Func<bool> fits, int group = 4)
    {
        for (int attempt = 0; attempt < 40; attempt++)
        {
            StartRun(group);
            if (fits())
                return;
        }
        throw new InvalidOperationException("no run had such a field");
    }

    /// <summary>Starts runs until a cell that fits can be walked to, then walks there.</summary>
    public static CellHandler RunTo(Func<CellHandler, bool> target, int group = 4, Action prepare = null)
    {
        for (int attempt = 0; attempt < 40; attempt++)
        {
            StartRun(group);
            var path = FindPath(target, out var cell);
            if (path != null)
            {
                prepare?.Invoke();
                foreach (var key in path)
                    Step(key);
                return cell;
            }
        }
        throw new InvalidOperationException("no run had such a cell");
    }

    /// <summary>One jump with the arrow key, and the time it takes.</summary>
    public static void Step(KeyCode key)
    {
        Driver.Key(key);
        Driver.Wait(0.3f);
    }

    static readonly (int x, int y, KeyCode key)[] moves =
    {
        (0, 1, KeyCode.UpArrow), (-1, 0, KeyCode.LeftArrow), (1, 0, KeyCode.RightArrow), (0, -1, KeyCode.DownArrow)
    };

    public static List<KeyCode> FindPath(Func<CellHandler, bool> target, out CellHandler found)
    {
        var start = Player.myPosition;
        var from = new Dictionary<(int, int), ((int, int) cell, KeyCode key)>();
        var queue = new Queue<(int x, int y)>();
        queue.Enqueue((start.X, start.Y));
        from[(start.X, start.Y)] = ((start.X, start.Y), KeyCode.None);
        while (queue.Count > 0)
        {
            var (x, y) = queue.Dequeue();
            foreach (var move in moves)
            {
                var next = (x + move.x, y + move.y);
                var cell = Generator.GetCell(next.Item1, next.Item2);
                if (cell == null || from.ContainsKey(next))
                    continue;
                from[next] = ((x, y), move.key);
                if (target(cell))
                {
                    var path = new List<KeyCode>();
                    for (var at = next; at != (start.X, start.Y); at = from[at].cell)
                        path.Insert(0, from[at].key);
                    found = cell;
                    return path;
                }
                if (Plain(cell))
                    queue.Enqueue(next);
            }
        }
        found = null;
        return null;
    }

    /// <summary>A ground or crystal cell: stepping on it changes nothing but the score.</summary>
    public static bool Plain(CellHandler cell) => cell != null && (cell.CellObject == null || cell.CellObject is CristalHandler);

    public static bool Has<T>(CellHandler cell) where T : AbstractCell => cell.CellObject is T;
}
