// The start: builds the scene, then turns typed commands into frames and prints what the scripts show.
using System;
using System.Linq;
using UnityEngine;

const string Usage = "commands: wait SECONDS | buildings | press BUTTON | release BUTTON | land I OFFSET SPEED | side I | fall | click X Y | tone FRAMES";

Scene.Build();
// Lists each root object with its component types; buildings, being children of the enemy, are
// left out.
foreach (var obj in Engine.Objects.Where(o => o.transform.parent == null))
    Console.WriteLine($"{obj.name}: {string.Join(", ", obj.GetComponents<Component>().Select(c => c.GetType().Name))}");
// One frame first, so every behaviour's Start has run before the first status line is printed.
Engine.Frame();
Console.WriteLine(Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces count as one separator, so extra spacing between words is harmless.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        // A blank line gives null here and falls to the default case, printing the usage.
        switch (words.FirstOrDefault())
        {
            case "wait":
                Scene.Wait(float.Parse(words[1]));
                break;
            case "buildings":
                for (var i = 0; i < Scene.Enemy.transform.childCount; i++)
                {
                    var building = Scene.Building(i).transform;
                    var c = building.GetComponent<Renderer>().material.color;
                    // Colour channels set above 1, such as 255, print as 1.
                    Console.WriteLine($"{i} x {building.position.x:F2} width {building.localScale.x:F2} height {building.localScale.y:F2} colour ({Math.Clamp(c.r, 0, 1)}, {Math.Clamp(c.g, 0, 1)}, {Math.Clamp(c.b, 0, 1)})");
                }
                break;
            case "press":
                Scene.Press(words[1]);
                break;
            case "release":
                Scene.Release(words[1]);
                break;
            case "land":
                Scene.Land(int.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
                break;
            case "side":
                Scene.Side(int.Parse(words[1]));
                break;
            case "fall":
                Scene.Fall();
                break;
            case "click":
                Scene.Click(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "tone":
                var frames = int.Parse(words[1]);
                // A negative count would make the sample array allocation throw OverflowException,
                // which the catch below doesn't take; zero is turned away here too, before any
                // audio is pulled.
                if (frames <= 0) throw new FormatException();
                var (peak, equal, pitch) = Scene.Tone(frames);
                Console.WriteLine($"tone peak {peak:F2}, left {(equal ? "=" : "!=")} right, pitch {pitch:F0} Hz");
                break;
            default:
                throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentOutOfRangeException)
    {
        Console.WriteLine(Usage);
        continue;
    }
    // Application.Quit only sets a flag, so it is checked once the command's frames have run.
    if (Engine.QuitRequested)
    {
        Console.WriteLine("quit");
        break;
    }
    Console.WriteLine(Status());
}

// The bonus counts as shown while its alpha is above zero, and as blinking while its timelimit
// behaviour is enabled.
static string Status()
{
    var bonus = Scene.BonusText;
    var point = Scene.PointText;
    return $"score {Scene.ScoreText.text} hiscore {Scene.HiscoreText.text}"
        + $" | bonus '{bonus.text}' {(bonus.color.a > 0 ? "shown" : "hidden")}{(bonus.GetComponent<timelimit>().enabled ? " blinking" : "")}"
        + $" | popup '{point.text}' {(point.gameObject.activeSelf ? "shown at " + (Vector2)point.transform.position : "hidden")}"
        + $" | charge {Scene.Debug1.text} velocity {Scene.Debug2.text} | bText {Scene.BText.text}"
        + $" | {(Scene.GameOver.activeSelf ? "GAME OVER" : "playing")} timeScale {Time.timeScale}"
        + $" | scroll {Scene.Enemy.transform.position.x:F2} buildings {Scene.Enemy.transform.childCount} | ninja {(Vector2)Scene.Ninja.transform.position}";
}
