// The engine's part: builds the game's scene in code, reads the player's input as typed lines, runs the
// frames through the stand-in's player loop and prints what the screen shows after each command.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Build fills the static scene list; the returned controller is only handed to Screen, which reads
// its labels and fields.
MainController main = GameScene.Build();
// Reading stops at end of input, when ReadLine gives null, or once Application.Quit has set
// quitRequested during a command's frames.
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
{
    // A refused line runs no frames and prints no screen.
    Console.WriteLine(GameScene.Command(line) ? GameScene.Screen(main) : "unknown command: " + line);
}

public static class GameScene
{
    /// <summary>
    /// One frame at 60 frames per second. Each accepted command runs at least one such frame, and
    /// wait S runs S divided by it.
    /// </summary>
    const float Frame = 1 / 60f;

    // down X Y, move X Y, up, key NAME or wait S; false for a line that is none of these.
    public static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The key joins the first word and the word count, so "down 900 1400" gives "down3" and a
        // line with the wrong number of words matches nothing; an empty line gives "0". Only "key
        // NAME" holds a named key; the pointer commands press and release "Fire1".
        string command = words.FirstOrDefault() + words.Length, held = command == "key2" ? words[1] : "Fire1";
        // Without a wait, seconds stays one frame, so down, move, up and key each advance the game
        // by a single frame.
        float x = 0, y = 0, seconds = Frame;
        // words[1] and words[2] are read only after the count 3 has matched. A number that fails
        // to parse falls through to the next test and the line is refused.
        if ((command == "down3" || command == "move3") && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
        {
            Input.mousePosition = new Vector3(x, y, 0);
        }
        else if (command != "up1" && command != "key2" && !(command == "wait2" && float.TryParse(words[1], out seconds)))
        {
            return false;
        }
        if (command == "down3" || command == "key2")
        {
            // Adding to the held set before the frames run lets Input.NextFrame report a
            // button-down in the first of them. A second down while already held changes nothing.
            Input.held.Add(held);
        }
        else if (command == "up1")
        {
            Input.held.Remove(held);
        }
        // "wait 1" runs 60 frames and "wait 0.7" runs round(42.0) = 42. A wait of 0 or a negative
        // time runs none.
        for (int frame = 0; frame < Math.Round(seconds / Frame); frame++)
        {
            Engine.RunFrame(Frame);
        }
        // The key is held only for this command's frames, so the next frame reports it as up.
        if (command == "key2")
        {
            Input.held.Remove(held);
        }
        return true;
    }

    // What the engine's scene file would hold; blank placeholders stand for the art.
    public static MainController Build()
    {
        // Rotating 90 degrees about X turns the camera's forward from +Z to straight down.
        // ScreenPointToRay then maps screen up to world +Z and screen right to +X.
        Camera camera = Add<Camera>("Main Camera", new Vector3(0, 10, 0));
        camera.gameObject.tag = "MainCamera";
        camera.orthographicSize = 2;
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        // The Ground box spans 40 by 80 units around y = -2, which gives rays cast from the camera
        // something to hit across the view.
        Add<BoxCollider>("Ground", new Vector3(0, -2, 0)).size = new Vector3(40, 1, 80);
        Folower ship = Add<Folower>("Ship");
        ship.Anchor = new GameObject("Anchor").transform;
        ship.speed = 6;
        ship.rotateSpeed = 8;
        // The ship's box has no Rigidbody. Physics.Step reports a touching pair only when one side
        // has one, and here only obstacle clones carry one.
        ship.gameObject.AddComponent<BoxCollider>();

        MainController main = Add<MainController>("MainManager");
        // All three AudioSources sit on one object, where GetComponent would always return the
        // first, so each is reached only through its own field.
        main.ADS = main.gameObject.AddComponent<AdsScript>();
        main.ADS.showDelay = 5;
        main.gameObject.AddComponent<ScoreManager>();
        main.MenuClip = main.gameObject.AddComponent<AudioSource>();
        main.InGameClip = main.gameObject.AddComponent<AudioSource>();
        main.ExplodeSound = main.gameObject.AddComponent<AudioSource>();
        main.anchor = ship.Anchor.gameObject;
        main.MyCamera = camera.gameObject;
        main.TapToStartLabel = new GameObject("TapToStart");
        main.scoreLabel = Add<Text>("Score").gameObject;
        main.scoreLabel.SetActive(false);
        main.DefeatPanel = new GameObject("DefeatPanel");
        main.DefeatPanel.SetActive(false);
        main.BestScoreLabel = Add<Text>("BestScore").gameObject;
        main.youScoreLabel = Add<Text>("YourScore").gameObject;
        Add<ButtonController>("Button");

        // The explosion is a prefab and stays outside the scene until it is cloned. Instantiate
        // copies its tag, so Screen's explosion count is the number of clones.
        var explosion = new GameObject("Explosion", true) { tag = "explosion" };
        Generator generator = Add<Generator>("Generator", new Vector3(0, 0, 12));
        generator.obstaclesList.Add(Obstacle("Asteroid", "Asteroid", 0, explosion));
        generator.obstaclesList.Add(Obstacle("Rock", "SIMPLE", 2, explosion));
        Add<DecorationGenerator>("Decorations").decorationList.Add(new GameObject("Planet", true));

        Scroller stars = Add<Scroller>("Stars");
        stars.StarsList = new[] { new Texture(), new Texture(), new Texture() };
        stars.scrollSpeed = 0.1f;
        stars.ColorToChange1 = new Color(0.4f, 0.2f, 0.8f);
        stars.gameObject.AddComponent<Renderer>();
        stars.gameObject.AddComponent<Animation>();
        Add<MoweForvard>("StarDust").speed = 3;
        MoweForvard nebula = Add<MoweForvard>("Nebula");
        nebula.speed = 0.5f;
        nebula.IsSprite = true;
        Add<asteroidRotator>("Spinner");
        return main;
    }

    static T Add<T>(string name, Vector3 position = default, bool prefab = false) where T : Component, new()
    {
        var gameObject = new GameObject(name, prefab);
        gameObject.transform.position = position;
        return gameObject.AddComponent<T>();
    }

    static GameObject Obstacle(string name, string type, float speedModifer, GameObject explosion)
    {
        // Obstacle prefabs stay out of the scene. When cloned, fields that point at the prefab's
        // own components are redirected to the clone's, but DestroyEffect on both scripts keeps
        // pointing at the one shared explosion prefab.
        ObstacleScript obstacle = Add<ObstacleScript>(name, default, true);
        obstacle.type = type;
        obstacle.SpeedModifer = speedModifer;
        obstacle.DestroyEffect = explosion;
        obstacle.gameObject.tag = "obstacle";
        obstacle.gameObject.AddComponent<Rigidbody>();
        obstacle.gameObject.AddComponent<BoxCollider>();
        obstacle.gameObject.AddComponent<Destroyer>().DestroyEffect = explosion;
        return obstacle.gameObject;
    }

    public static string Screen(MainController main)
    {
        Transform ship = GameObject.Find("Ship").transform;
        // A hidden label adds nothing to the line, so the score appears only while scoreLabel is
        // active and the two final scores only while DefeatPanel is.
        string Shown(GameObject label, string text) => label.activeSelf ? text : "";
        string Label(GameObject label) => " \"" + label.GetComponent<Text>().text + "\"";
        return $"t={Time.time:0.00} run={main.StartLewel} tapToStart={main.TapToStartLabel.activeSelf}{Shown(main.scoreLabel, Label(main.scoreLabel))}"
            + Shown(main.DefeatPanel, " defeat:" + Label(main.BestScoreLabel) + Label(main.youScoreLabel)) + $" ship={ship.position} heading={ship.forward}"
            + $" anchor={main.anchor.transform.position} obstacles={GameObject.FindGameObjectsWithTag("obstacle").Length} explosions={GameObject.FindGameObjectsWithTag("explosion").Length}"
            + $" timeScale={Time.timeScale} zoom={main.MyCamera.GetComponent<Camera>().orthographicSize:0.00} music={main.InGameClip.isPlaying} ads={Advertisement.shownCount}";
    }
}
