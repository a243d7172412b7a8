// The host's part: builds the scene in code, wired as the inspector would wire it.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static GameObject Ninja, Enemy, GameOver;
    public static Text ScoreText, HiscoreText, BonusText;
    public static TextMesh PointText, Debug1, Debug2, BText;

    public static void Build()
    {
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
        building.transform.localScale = new Vector3(6, 4, 1);
        building.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-0.5f, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0.5f, 0.5f) } };
        building.AddComponent<MeshRenderer>();
        building.AddComponent<Collider2D>();
        building.AddComponent<AudioSource>();
        var wall = building.AddComponent<wall>();
        wall.acLanding = Clip("landing");
        wall.acCollision = Clip("collision");
        building.AddComponent<building_cut>();

        var floor = new GameObject("floor") { tag = "Floor" };
        floor.transform.position = new Vector3(0, -0.5f);
        floor.transform.localScale = new Vector3(100000, 1, 1);
        floor.AddComponent<Collider2D>();

        var score = new GameObject("score");
        ScoreText = score.AddComponent<Text>();
        var scoring = score.AddComponent<scoreScript>();
        HiscoreText = scoring.hiscoreText = new GameObject("hiscore").AddComponent<Text>();
        BonusText = scoring.bonusText = new GameObject("bonus").AddComponent<Text>();
        BonusText.color = new Color(1, 1, 1);
        BonusText.gameObject.AddComponent<timelimit>();
        GameOver = new GameObject("gameover");
        GameOver.SetActive(false);
        PointText = new GameObject("point").AddComponent<TextMesh>();
        PointText.gameObject.AddComponent<Rigidbody2D>();
        PointText.gameObject.SetActive(false);
        Debug1 = new GameObject("textDebug1").AddComponent<TextMesh>();
        Debug2 = new GameObject("textDebug2").AddComponent<TextMesh>();
        BText = new GameObject("bText").AddComponent<TextMesh>();
        var tone = new GameObject("sine");
        tone.AddComponent<AudioSource>();
        tone.AddComponent<sine>();
        new GameObject("triangle").AddComponent<triangle>();

        player.scoreGUI = score;
        player.enemy = Enemy;
        player.acJump = Clip("jump");
        player.acMiss = Clip("miss");
        player.acBonus = Clip("bonus");
        player.gameover = GameOver;
        player.textPoint = PointText;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    public static void Wait(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / Engine.FrameSeconds); i++) Engine.Frame();
    }

    public static GameObject Building(int index) => Enemy.transform.GetChild(index).gameObject;
}
