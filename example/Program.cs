// The start: builds the first scene and runs the frame loop, reading typed commands that stand in
// for the touchscreen and keyboard (see README).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The editor flag is set only by an argument that is exactly --editor, anywhere in the
        // list.
        bool editor = Array.IndexOf(args, "--editor") >= 0;
        Host.Start(editor);
        // Advances the scene a tenth of a second, as wait 0.1 would, before the first command is
        // read.
        Host.Frames(0.1f);
        Console.WriteLine("ready: tap | tap NAME | tap ROW COL | drag X1 Y1 X2 Y2 | key K | wait SECONDS | screen | quit");
        string line;
        // The loop ends at the end of input, when ReadLine gives null, or once the application is
        // quitting.
        while ((line = Console.ReadLine()) != null && !Application.isQuitting)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // A missing argument or an unparsable number throws inside Run; the message is printed
            // and reading goes on.
            try
            {
                if (w[0] == "quit") break;
                Run(w);
            }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    /// <summary>
    /// Invariant culture makes 0.5 parse the same whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "tap":
                if (w.Length == 1) { Host.Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0)); break; }
                if (w.Length == 3) { Host.Tap(Host.ScreenPointOfTile(int.Parse(w[1]), int.Parse(w[2]))); break; }
                // With two words, or more than three, the second word is taken as a target name
                // and any further words are ignored.
                Vector3? p = Host.ScreenPointOf(w[1]);
                if (p == null) Console.WriteLine("no tap target named " + w[1] + " on the screen");
                else Host.Tap(p.Value);
                break;
            case "drag": Host.Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
            case "key": Host.Key(w[1]); break;
            case "wait": Host.Frames(F(w[1])); break;
            case "screen": Console.WriteLine(Host.ScreenText()); break;
            default: Console.WriteLine("unknown command " + w[0]); break;
        }
    }
}
