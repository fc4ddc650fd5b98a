// The start: plays the engine's part for GameScene, running frames and turning each typed line
// into a hat, a wait or a tap on a button.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

const string commands = "commands: hat X, cowboy X, wait S, gameover, restart, start, video, request";
GameScene.Load();
GameScene.Run(GameScene.Step);
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var number = 0f;
    var numbered = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    var game = UnityEngine.Object.FindObjectOfType<GameController>();
    var name = words.Length == 1 ? words[0] : "";
    Action button = name switch
    {
        "restart" => game.Restart,
        "start" => game.StartGame,
        "video" => game.adLoadergo.showbutton,
        "request" => game.adLoadergo.requestbutton,
        _ => null
    };
    if (button != null && !game.deadUI.activeSelf)
        Console.WriteLine(name + ": the button is not on screen");
    else if (button != null)
        button();
    else if (name == "gameover")
        game.GameOver();
    else if (numbered && words[0] == "hat")
        GameScene.Drop(GameScene.Hat, number);
    else if (numbered && words[0] == "cowboy")
        GameScene.Drop(GameScene.Cowboy, number);
    else if (numbered && words[0] == "wait")
        GameScene.Run(number);
    else
        Console.WriteLine(commands);
    GameScene.Run(GameScene.Step);
    // A scene loaded by the last frame starts before the next tap, as in the engine.
    if (UnityEngine.Object.FindObjectOfType<GameController>() != game)
        GameScene.Run(GameScene.Step);
    game = UnityEngine.Object.FindObjectOfType<GameController>();
    var player = UnityEngine.Object.FindObjectOfType<PlayerScript>();
    Console.WriteLine("score " + player.score + ", hats on head " + player.transform.childCount
        + (game.deadUI.activeSelf ? ", dead, best " + game.deadUI.GetComponent<Text>().text : ", alive")
        + (Time.timeScale == 0 ? ", paused" : ", running"));
}

/// <summary>
/// GameScene as the editor would have set it up.
/// </summary>
public static class GameScene
{
    public const float Step = 1 / 60f;
    public static GameObject Hat, Cowboy;

    /// <summary>
    /// Registers GameScene with the engine and loads it.
    /// </summary>
    public static void Load()
    {
        Engine.Scenes["GameScene"] = Build;
        Engine.Load("GameScene");
    }

    /// <summary>
    /// The hat drops from the top at x.
    /// </summary>
    public static GameObject Drop(GameObject prefab, float x) => UnityEngine.Object.Instantiate(prefab, new Vector3(x, 6, 0), Quaternion.identity);

    /// <summary>
    /// Frames for the given seconds, 60 a second.
    /// </summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Step); i++)
            Engine.Frame(Step);
    }

    static void Build()
    {
        var kid = new GameObject { tag = "PlayerNoHat" };
        kid.transform.position = new Vector3(0, -4, 0);
        kid.AddComponent<PlayerScript>();
        kid.AddComponent<Collider2D>().size = new Vector3(1, 1.5f, 0);
        var deadHat = Prefab();
        deadHat.AddComponent<DeadHat>();
        deadHat.AddComponent<Rigidbody2D>();
        var popUp = Prefab();
        popUp.AddComponent<DestroySelf>();
        Hat = Prefab();
        var hat = Hat.AddComponent<HatScript>();
        hat.scrollSpeed = 4;
        hat.deadSelf = deadHat;
        hat.popUp = popUp;
        Hat.AddComponent<Collider2D>().size = new Vector3(1, 0.5f, 0);
        Cowboy = Prefab();
        var cowboy = Cowboy.AddComponent<HatScrpitCB>();
        cowboy.scrollSpeed = 4;
        cowboy.deadSelf = deadHat;
        Cowboy.AddComponent<Collider2D>().size = new Vector3(1, 0.5f, 0);
        new GameObject().AddComponent<adScript>();
        var game = new GameObject();
        game.AddComponent<AudioSource>();
        var controller = game.AddComponent<GameController>();
        controller.aliveUI = new GameObject();
        controller.deadUI = Prefab();
        controller.deadUI.AddComponent<Text>();
        controller.deadUI.AddComponent<GetBestScore>();
        // The big kid of the start animation shrinks by 5 a frame.
        controller.kid = new GameObject();
        controller.kid.transform.localScale = new Vector3(20, 20, 1);
        controller.smallKid = Prefab();
        controller.text = new GameObject();
        controller.spawn = new GameObject().transform;
        controller.spawn.position = new Vector3(0, 6, 0);
        controller.hat = new[] { Hat };
    }

    /// <summary>
    /// A hidden object: a prefab kept only to copy, or UI not yet shown.
    /// </summary>
    static GameObject Prefab()
    {
        var prefab = new GameObject();
        prefab.SetActive(false);
        return prefab;
    }
}
