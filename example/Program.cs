// The example host: it does the engine's part on the console. It starts the mission server
// stand-in, loads main_menu, then takes one command a line from standard input (see README.md).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// Runs the game from standard input, one command per line, where the first word picks an action on
// scenes, input, the open keyboard, time or the ending. Most commands are followed by one frame. A
// scene load takes effect only during a frame, so the builder sets loaded and Frame then runs one
// more frame, letting the new scene's scripts start. The loop ends at the end of input, on the
// quit command, or when the game calls Application.Quit.
using var server = new MissionServer(StaticCommon.url);
bool quit = false, loaded = false;
Application.urlOpened += url => Console.WriteLine("-> open " + url);
Application.quitting += () =>
{
    Console.WriteLine("-> quit");
    quit = true;
};
SceneManager.builder = scene =>
{
    Scenes.Build(scene);
    loaded = true;
};
SceneManager.LoadScene("main_menu");
Frame();

string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // Only the first space splits, so "type agent smith" keeps "agent smith" whole in rest.
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1] : string.Empty;
    if (words[0] != string.Empty)
        Console.WriteLine("> " + line.Trim());
    switch (words[0])
    {
        case "load":
            SceneManager.LoadScene(rest);
            break;
        case "press":
            if (!Scenes.Press(rest))
                Console.WriteLine("   no active behaviour has " + rest);
            break;
        case "key":
            // Case is ignored, so "key escape" matches KeyCode.Escape.
            Input.Press(Enum.Parse<KeyCode>(rest, true));
            break;
        case "type":
        case "cancel":
            if (TouchScreenKeyboard.open == null)
                Console.WriteLine("   no keyboard is open");
            else
            {
                if (words[0] == "type")
                    TouchScreenKeyboard.open.text = rest;
                // The script that opened the keyboard sees this status, and clearing open makes a
                // second type report that no keyboard is open.
                TouchScreenKeyboard.open.status = words[0] == "type" ? TouchScreenKeyboard.Status.Done : TouchScreenKeyboard.Status.Canceled;
                TouchScreenKeyboard.open = null;
            }
            break;
        case "wait":
            Engine.Run(double.Parse(rest, CultureInfo.InvariantCulture));
            // wait, show, quit, blank and unknown lines skip the closing Frame.
            continue;
        case "end":
            string[] ending = rest.Split(' ', 4);
            // Up to three spaces split: "end X a b the rest" passes "the rest" second and "a", "b"
            // after it.
            EndGame.SetEnding(Enum.Parse<EndGame.SceneStatus>(ending[0]), ending.Length > 3 ? ending[3] : string.Empty, ending[1], ending[2]);
            SceneManager.LoadScene("end_game");
            break;
        case "show":
            Scenes.Show();
            continue;
        case "quit":
            quit = true;
            continue;
        case "":
            continue;
        default:
            Console.WriteLine("   commands: load, press, key, type, wait, end, show, quit");
            continue;
    }
    Frame();
}

// One frame, and where it loaded a scene, the next one too, so that the scene's scripts have started.
void Frame()
{
    Engine.Frame();
    if (loaded)
    {
        // Cleared first so that the next call runs just one frame unless another scene was built.
        loaded = false;
        Engine.Frame();
    }
}
