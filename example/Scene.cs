// The host's part: builds the scene in code, wired as the inspector would wire it, and reports the
// contacts and audio pulls that the physics engine and the audio device would.
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Kept after Build, so commands, Status and tests can reach the objects and texts that the
    /// scripts write.
    /// </summary>
    public static GameObject Ninja, Enemy, Floor, GameOver, Sine;
    public static Text ScoreText, HiscoreText, BonusText;
    public static TextMesh PointText, Debug1, Debug2, BText;

    public static void Build()
    {
        // Clears the previous scene, so Build can run again, as each test does.
        Engine.Reset();
        Ninja = new GameObject("ninja") { tag = "Player" };
        Ninja.transform.position = new Vector3(0, 4);
        Ninja.AddComponent<Rigidbody2D>();
        Ninja.AddComponent<Collider2D>();
        Ninja.AddComponent<AudioSource>();
        var player = Ninja.AddComponent<ninja>();

        Enemy = new GameObject("enemy");
        Enemy.AddComponent<enemy>();
        var building = new GameObject("building") { tag = "Building" };
        building.transform.parent = Enemy.transform;
        building.transform.position = new Vector3(0, 2);
        // The building is centred at (0, 2) and scaled 6 by 4, so it spans x -3 to 3 and y 0 to 4.
        // Its top is at the ninja's starting height of 4.
        building.transform.localScale = new Vector3(6, 4, 1);
        // A unit quad from -0.5 to 0.5. The transform's scale sizes it, just as it sizes the
        // collider bounds.
        building.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, 0.5f) } };
        building.AddComponent<MeshRenderer>();
        building.AddComponent<Collider2D>();
        building.AddComponent<AudioSource>();
        var wall = building.AddComponent<wall>();
        wall.acLanding = Clip("landing");
        wall.acCollision = Clip("collision");
        building.AddComponent<building_cut>();

        Floor = new GameObject("floor") { tag = "Floor" };
        Floor.transform.position = new Vector3(0, -0.5f);
        Floor.transform.localScale = new Vector3(100000, 1, 1);
        Floor.AddComponent<Collider2D>();

        var score = new GameObject("score");
        ScoreText = score.AddComponent<Text>();
        var scoring = score.AddComponent<scoreScript>();
        HiscoreText = scoring.hiscoreText = new GameObject("hiscore").AddComponent<Text>();
        BonusText = scoring.bonusText = new GameObject("bonus").AddComponent<Text>();
        // Opaque white. Color's default has alpha 0, which Status would report as hidden.
        BonusText.color = new Color(1, 1, 1);
        BonusText.gameObject.AddComponent<timelimit>();
        GameOver = new GameObject("gameover");
        GameOver.SetActive(false);
        PointText = new GameObject("point").AddComponent<TextMesh>();
        PointText.gameObject.AddComponent<Rigidbody2D>();
        // Starts inactive, which Find and Frame both skip.
        PointText.gameObject.SetActive(false);
        Debug1 = new GameObject("textDebug1").AddComponent<TextMesh>();
        Debug2 = new GameObject("textDebug2").AddComponent<TextMesh>();
        BText = new GameObject("bText").AddComponent<TextMesh>();
        Sine = new GameObject("sine");
        Sine.AddComponent<AudioSource>();
        Sine.AddComponent<sine>();
        new GameObject("triangle").AddComponent<triangle>();

        player.scoreGUI = score;
        player.enemy = Enemy;
        player.acJump = Clip("jump");
        player.acMiss = Clip("miss");
        player.acBonus = Clip("bonus");
        player.gameover = GameOver;
        player.textPoint = PointText;
    }

    /// <summary>
    /// Each clip carries only a name, which AudioSource prints as a "sound NAME" line.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };

    public static void Wait(float seconds)
    {
        // Rounds to whole frames of 0.02 s: 1 s gives 50 frames and 0.28 s gives 14. 0.01 s gives
        // none, because Math.Round takes 0.5 to the even 0.
        for (var i = 0; i < Math.Round(seconds / Engine.FrameSeconds); i++) Engine.Frame();
    }

    /// <summary>
    /// The button reads as down for this one frame only, because Frame clears Downs at its end.
    /// </summary>
    public static void Press(string button)
    {
        Engine.Press(button);
        Engine.Frame();
    }

    public static void Release(string button)
    {
        Engine.Release(button);
        Engine.Frame();
    }

    public static void Click(float x, float y)
    {
        Engine.Click(x, y);
        Engine.Frame();
    }

    // Pulls stereo frames at 48 kHz on a thread of its own, as the audio device does; the pitch
    // counts the left channel's rising zero crossings.
    public static (float peak, bool equal, float pitch) Tone(int frames)
    {
        // Interleaved stereo: frame i has its left sample at 2i and its right sample at 2i+1.
        var data = new float[frames * 2];
        // LongRunning gives the pull a thread apart from the main one, so a script there that
        // reads a transform throws. Wait blocks until the pull is done.
        Task.Factory.StartNew(() => Engine.Send(Sine, "OnAudioFilterRead", data, 2), TaskCreationOptions.LongRunning).Wait();
        var crossings = Enumerable.Range(1, frames - 1).Count(i => data[2 * i - 2] <= 0 && data[2 * i] > 0);
        // Peak is the largest magnitude over both channels. With 4800 frames, which is 0.1 s, 44
        // rising crossings give 44 × 48000 / 4800 = 440 Hz.
        return (data.Max(Math.Abs), Enumerable.Range(0, frames).All(i => data[2 * i] == data[2 * i + 1]), crossings * 48000f / frames);
    }

    public static GameObject Building(int index) => Enemy.transform.GetChild(index).gameObject;

    public static void Land(int index, float offset, float speed)
    {
        // The point is on the building's top edge, offset from its left edge. After one frame,
        // building 0's left edge is at -3.08, so offset 0.5 gives (-2.58, 4).
        var bounds = Building(index).GetComponent<Collider2D>().bounds;
        var point = new Vector2(bounds.min.x + offset, bounds.max.y);
        Hit(Building(index), point, new Vector2(0, 1), new Vector2(0, speed));
        // The ninja is moved and stopped only after the messages, so the handlers see its previous
        // position and velocity.
        Ninja.transform.position = point;
        Ninja.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    public static void Side(int index)
    {
        var bounds = Building(index).GetComponent<Collider2D>().bounds;
        // The contact is at the middle of the left face. The ninja is not moved, and the relative
        // velocity is the reverse of its own.
        Hit(Building(index), new Vector2(bounds.min.x, (bounds.min.y + bounds.max.y) / 2), new Vector2(-1, 0), Ninja.GetComponent<Rigidbody2D>().velocity * -1);
    }

    public static void Fall() =>
        Hit(Floor, new Vector2(Ninja.transform.position.x, 0), new Vector2(0, 1), Ninja.GetComponent<Rigidbody2D>().velocity * -1);

    /// <summary>
    /// Sends one contact to both sides. The ninja's behaviours get it first, with the other
    /// collider. Then the other object's behaviours get it with the ninja's collider, and with the
    /// normal and velocity reversed.
    /// </summary>
    static void Hit(GameObject other, Vector2 point, Vector2 normal, Vector2 relativeVelocity)
    {
        var ninjaCollider = Ninja.GetComponent<Collider2D>();
        var otherCollider = other.GetComponent<Collider2D>();
        Engine.Send(Ninja, "OnCollisionEnter2D", new Collision2D { collider = otherCollider, relativeVelocity = relativeVelocity, contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = otherCollider } } });
        Engine.Send(other, "OnCollisionEnter2D", new Collision2D { collider = ninjaCollider, relativeVelocity = relativeVelocity * -1, contacts = new[] { new ContactPoint2D { point = point, normal = normal * -1, collider = ninjaCollider } } });
    }
}
