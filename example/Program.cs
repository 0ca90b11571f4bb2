// The start: builds the first scene and runs the frame loop, reading typed commands that stand in
// for the touchscreen and keyboard (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        bool editor = Array.IndexOf(args, "--editor") >= 0;
        Host.Start(editor);
        Host.Frames(0.1f);
        Console.WriteLine("ready: tap | tap NAME | tap ROW COL | drag X1 Y1 X2 Y2 | key K | wait SECONDS | screen | quit");
        string line;
        while ((line = Console.ReadLine()) != null && !Application.isQuitting)
        {
            string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (w[0] == "quit") break;
                Run(w);
            }
            catch (Exception e) { Console.WriteLine("error: " + e); }
        }
        return 0;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "tap":
                if (w.Length == 1) { Host.Tap(new Vector3(Screen.width / 2, Screen.height / 2, 0)); break; }
                if (w.Length == 3) { Host.Tap(Host.ScreenPointOfTile(int.Parse(w[1]), int.Parse(w[2]))); break; }
                Vector3? p = Host.ScreenPointOf(w[1]);
                if (p == null) Console.WriteLine("no tap target named " + w[1] + " on the screen");
                else Host.Tap(p.Value);
                break;
            case "drag": Host.Drag(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
            case "key": Host.Key(w[1]); break;
            case "wait": Host.Frames(F(w[1])); break;
            case "ray":
                { var sp = Host.ScreenPointOfTile(int.Parse(w[1]), int.Parse(w[2])); RaycastHit h; var ok = Physics.Raycast(Host.ActiveCamera.ScreenPointToRay(sp), out h, 10, ~0);
                  Console.WriteLine("sp " + sp + " cam " + Host.ActiveCamera.transform.position + " hit " + ok + " " + (ok ? h.transform.name + " layer " + h.transform.gameObject.layer + " d " + h.distance : "")); 
                  ok = Physics.Raycast(Host.ActiveCamera.ScreenPointToRay(sp), out h, 10, Host.Brain.tileMask); Console.WriteLine("tile hit " + ok + " " + (ok ? h.transform.name : "")); }
                break;
            case "tile":
                { var tt = Host.Brain.grid.row[int.Parse(w[1])].column[int.Parse(w[2])]; Console.WriteLine("moveCost " + tt.moveCost + " valid " + tt.validMoveTarget + " reach " + tt.reachable + " pure " + tt.pureDistance + " n " + (tt.north?"y":"n") + (tt.south?"y":"n") + (tt.east?"y":"n") + (tt.west?"y":"n")); }
                break;
            case "who":
                foreach (var go in Engine.SceneObjects()) if (go.name.StartsWith(w[1]) && go.GetComponent<Collider>()) { var sp = Host.ActiveCamera.WorldToScreenPoint(go.transform.position); RaycastHit h; var ok = Physics.Raycast(Host.ActiveCamera.ScreenPointToRay(sp), out h, 10, ~0); Console.WriteLine(go.name + " world " + go.transform.position + " screen " + sp + " active " + go.activeInHierarchy + " hit " + (ok ? h.transform.name + " " + h.transform.position : "none")); }
                break;
            case "store":
                Console.WriteLine("restoring " + Host.Store.restoring() + " boosters " + string.Join(",", Host.Store.boosters.Select(x => x.position.x)) + " enabled " + Host.Store.enabled + " started? ");
                break;
            case "dbg":
                object b = Host.Brain ? (object)Host.Brain : Host.Menu; var t = b.GetType();
                foreach (var n in w[1..]) { var f = t.GetField(n, System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.NonPublic); Console.WriteLine(n + " = " + f?.GetValue(b)); }
                break;
            case "screen": Console.WriteLine(Host.ScreenText()); break;
            default: Console.WriteLine("unknown command " + w[0]); break;
        }
    }
}
