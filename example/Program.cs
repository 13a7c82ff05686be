// The start: does the host's part. It makes the scene's root object "Game", adds the Game script, and runs the
// stand-in's frame loop on commands read from standard input, one a line:
//   click PATH [X Y] | drag PATH X1 Y1 X2 Y2 | hold PATH | release PATH | key NAME [SECONDS] | wait SECONDS |
//   show [PATH] | quit
// Between commands no frames run except what a command itself runs.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });

        GameObject game = new GameObject("Game");
        game.AddComponent<Game>();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0) continue;
            if (args[0] == "quit") break;
            if (!Run(args)) Console.WriteLine("error: bad command: " + line.Trim());
        }
        return 0;
    }

    /// <summary>Runs one command; false when it is unknown or its arguments are wrong.</summary>
    private static bool Run(string[] args)
    {
        float[] n;
        switch (args[0])
        {
            case "click":
                if (args.Length == 2) return WithObject(args[1], go => Engine.Click(go));
                if (args.Length == 4 && Numbers(args, 2, out n)) return WithObject(args[1], go => Engine.Click(go, n[0], n[1]));
                return false;
            case "drag":
                if (args.Length == 6 && Numbers(args, 2, out n))
                    return WithObject(args[1], go => Engine.Drag(go, n[0], n[1], n[2], n[3]));
                return false;
            case "hold":
                return args.Length == 2 && WithObject(args[1], Engine.Hold);
            case "release":
                return args.Length == 2 && WithObject(args[1], Engine.Release);
            case "key":
                KeyCode key;
                if (args.Length < 2 || args.Length > 3 || !Enum.TryParse(args[1], true, out key) || !Enum.IsDefined(key)) return false;
                if (args.Length == 2) Engine.PressKey(key);
                else if (Numbers(args, 2, out n)) Engine.PressKey(key, n[0]);
                else return false;
                return true;
            case "wait":
                if (args.Length != 2 || !Numbers(args, 1, out n)) return false;
                Engine.RunFrames(n[0]);
                return true;
            case "show":
                if (args.Length == 1) Print(null);
                else if (args.Length == 2) return WithObject(args[1], Print);
                else return false;
                return true;
            default:
                return false;
        }
    }

    /// <summary>Runs the action on the object at the path when it exists and is active; else prints an error.</summary>
    private static bool WithObject(string path, Action<GameObject> action)
    {
        GameObject go = GameObject.FindExisting(path);
        if (go == null || !go.activeInHierarchy)
            Console.WriteLine("error: " + path + " not found or not active");
        else
            action(go);
        return true;
    }

    private static void Print(GameObject go)
    {
        foreach (string s in Engine.Show(go)) Console.WriteLine(s);
    }

    /// <summary>Parses args[from..] as numbers (invariant culture).</summary>
    private static bool Numbers(string[] args, int from, out float[] n)
    {
        n = new float[args.Length - from];
        for (int i = from; i < args.Length; i++)
        {
            if (!float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - from])) return false;
        }
        return true;
    }
}
