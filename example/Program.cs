/*
 * Console host for the game. It reads --offline and --data DIR from the arguments, with a folder
 * under LocalApplicationData as the default data path. It starts the game and prints the screen,
 * then runs one command per input line. After each command except the help text, it prints "----"
 * and the screen again, until quit or the end of input.
 */
using Example;
using UnityEngine;

// The host: loads scene 0 and runs the frame loop, one typed command a line (see README).
bool online = !args.Contains("--offline");
string data = args.SkipWhile(a => a != "--data").Skip(1).FirstOrDefault()
              ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tower-defence-game");
Driver.Start(data, online);
Console.Write(Driver.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    // At most three parts, so in "type NAME TEXT" the spaces inside TEXT are kept.
    var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (parts.Length == 0) continue;
    try
    {
        switch (parts[0])
        {
            case "quit": return;
            // The name may contain spaces; when none is given, parts[1] throws and the catch below
            // prints the error.
            case "click": if (!Driver.Click(string.Join(' ', parts.Skip(1)))) Console.WriteLine("no button or toggle " + parts[1]); break;
            case "type": if (!Driver.Type(parts[1], parts.Length > 2 ? parts[2] : "")) Console.WriteLine("no input field " + parts[1]); break;
            // Re-split from the whole line, since parts holds at most three entries and call needs
            // four.
            case "tap": var xy = line.Split(' ', StringSplitOptions.RemoveEmptyEntries); Driver.Tap(float.Parse(xy[1]), float.Parse(xy[2])); break;
            case "wait": EngineHost.Wait(float.Parse(parts[1])); break;
            case "net": EngineHost.Internet = parts[1] == "on"; EngineHost.Wait(0.5f); break;
            case "call": var c = line.Split(' ', StringSplitOptions.RemoveEmptyEntries); Console.WriteLine("-> " + Driver.Call(c[1], c[2], c[3])); EngineHost.Wait(0.5f); break;
            case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(parts[1])); EngineHost.Frame(); break;
            case "screen": break;
            // continue skips the "----" separator and the screen after the help text.
            default: Console.WriteLine("commands: click NAME | type NAME TEXT | tap X Y | wait SECONDS | key KEY | net on|off | call OBJECT COMPONENT METHOD | screen | quit"); continue;
        }
    }
    catch (Exception e) { Console.WriteLine("error: " + e.Message); }
    Console.WriteLine("----");
    Console.Write(Driver.Screen());
}
