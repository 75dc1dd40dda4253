/*
 * Drives the game's scripts end to end through GameScene, with the same typed commands the console
 * program accepts or with RunUntil. The tests then check labels, positions, time scale, sound, ads
 * and the saved score. The constructor resets the static engine, input and ad counters and points
 * PlayerPrefs at a temporary file, which Dispose deletes. RunUntil advances 1/60 s frames until
 * scaled game time reaches a bound or its condition turns false. Conditions ending in || true only
 * record values while time runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time, each in a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    MainController main;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts with an empty scene, a fresh
    /// preferences file and a zero ad count before Build.
    /// </summary>
    public GameTests()
    {
        Engine.NewScene();
        PlayerPrefs.path = Path.GetTempFileName();
        Advertisement.loaded = true;
        Advertisement.shownCount = 0;
        main = GameScene.Build();
    }

    public void Dispose() => File.Delete(PlayerPrefs.path);

    static void Play(params string[] commands) => Assert.All(commands, command => Assert.True(GameScene.Command(command)));

    static void RunUntil(float gameTime, Func<bool> going = null)
    {
        while (Time.time < gameTime && (going?.Invoke() ?? true))
        {
            Engine.RunFrame(1 / 60f);
        }
    }

    static string Text(GameObject label) => label.GetComponent<Text>().text;
    static GameObject[] Obstacles => GameObject.FindGameObjectsWithTag("obstacle");
    static Transform Ship => GameObject.Find("Ship").transform;
    float Zoom => main.MyCamera.GetComponent<Camera>().orthographicSize;

    [Fact]
    public void FingerDownStartsRun()
    {
        Play("down 900 1400");
        Assert.True(main.StartLewel && main.scoreLabel.activeSelf && main.InGameClip.isPlaying);
        Assert.False(main.TapToStartLabel.activeSelf || main.DefeatPanel.activeSelf);
    }

    [Fact]
    public void ShipFliesToPointerAndTurnsToItsHeading()
    {
        Play("down 900 1400", "wait 1");
        Vector3 anchor = main.anchor.transform.position;
        // The expected anchor follows ScreenPointToRay: x = (900/1080 - 0.5) * 1080/960 * Zoom =
        // 0.375 * Zoom, and z = (1400/1920 - 0.5) * 2 * Zoom, about 0.458 * Zoom, at y = 0.
        Assert.True(anchor == new Vector3((900 / 1080f - 0.5f) * Zoom * 1080 / 960, 0, (1400 / 1920f - 0.5f) * Zoom * 2));
        Assert.True(Ship.position == anchor);

        Play("move 200 1400", "wait 0.7");
        Assert.True(Ship.position == main.anchor.transform.position && Ship.position.x < 0);
        Assert.Equal(-1, Ship.forward.x, 2);
    }

    [Fact]
    public void RunSpeedsUpAtEverLongerStepsToThreeAndZoomsOut()
    {
        Play("down 900 1400");
        var reached = new Dictionary<float, float>();
        // TryAdd keeps the first game time at which each timeScale appears.
        RunUntil(45, () => reached.TryAdd(Time.timeScale, Time.time) || true);
        Assert.Equal(3, Time.timeScale);
        float[] times = reached.Values.ToArray();
        Assert.Equal(9, times.Length);
        for (int step = 1; step < times.Length; step++)
        {
            // Each gap between speed-ups grows by about 1.1 s: the first must lie between 1.5 and
            // 1.56 s and the eighth between 9.2 and 9.26 s.
            Assert.InRange(times[step] - times[step - 1], 0.4f + 1.1f * step, 0.46f + 1.1f * step);
        }
        Assert.InRange(Zoom, 5.1f, 5.3f);

        Play("up", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.InRange(Zoom, 1.8f, 2f);
        Play("down 900 1400", "wait 1.6");
        // A new run reaches 1.25 again after 1.6 s, so the speed-ups start over.
        Assert.Equal(1.25f, Time.timeScale);
    }

    [Fact]
    public void BestScoreIsSavedAtOnceAndShownAfterRestart()
    {
        Play("down 900 1400", "wait 1");
        int best = PlayerPrefs.GetInt("Player Score");
        Assert.InRange(best, 4, 5);
        Assert.Equal("score : " + best, Text(main.scoreLabel));

        // NewScene leaves PlayerPrefs.path as it is, so the best score written in the first scene
        // is read back as after a restart.
        Engine.NewScene();
        main = GameScene.Build();
        Play("down 900 1400", "wait 0.5", "up");
        Assert.Equal("Best Score: " + best, Text(main.BestScoreLabel));
        Assert.NotEqual("Your Score: " + best, Text(main.youScoreLabel));
        Assert.Equal(best, PlayerPrefs.GetInt("Player Score"));
    }

    [Fact]
    public void LiftingFingerEndsRunOnceWithScoresSoundAndAd()
    {
        Play("down 900 1400", "wait 6");
        string score = Text(main.scoreLabel).Substring("score : ".Length);
        Play("up");
        Assert.Equal("Best Score: " + score, Text(main.BestScoreLabel));
        Assert.Equal("Your Score: " + score, Text(main.youScoreLabel));
        Assert.True(main.DefeatPanel.activeSelf && main.TapToStartLabel.activeSelf && main.ExplodeSound.isPlaying);
        Assert.False(main.StartLewel || main.scoreLabel.activeSelf || main.InGameClip.isPlaying);
        Assert.True(main.anchor.transform.position == Vector3.zero);

        // Stopping the sound by hand lets the next check show that another second with the finger
        // up does not end the run again.
        main.ExplodeSound.Stop();
        Play("wait 1");
        Assert.False(main.ExplodeSound.isPlaying);
        Assert.Equal(1, Advertisement.shownCount);
    }

    [Fact]
    public void ObstacleHittingShipEndsRunWhileFingerIsDown()
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        // x = 540 is the middle of the 1080-pixel width, which keeps the ship on x = 0, in line
        // with the Generator at (0, 0, 12).
        Play("down 540 1400", "wait 6");
        Console.SetOut(console);
        Assert.Contains("Handheld: vibrate\nENDGAME", printed.ToString());
        // Fire1 is still held, so the run ended through the collision and not through a lifted
        // finger.
        Assert.True(Input.GetKey("Fire1") && main.DefeatPanel.activeSelf && !main.StartLewel);
    }

    [Fact]
    public void GeneratorSpawnsEveryTwoAndAHalfSecondsAndClearsAtEnd()
    {
        Play("down 900 1400");
        // The times 2.45 and 2.6 bracket the first spawn at 2.5 s; the second spawn comes by 5.2
        // s.
        RunUntil(2.45f);
        Assert.Empty(Obstacles);
        RunUntil(2.6f);
        Assert.Contains(Assert.Single(Obstacles).name, new[] { "Asteroid(Clone)", "Rock(Clone)" });
        RunUntil(5.2f);
        Assert.Equal(2, Obstacles.Length);

        Play("up");
        Assert.Empty(Obstacles);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("explosion").Length);
    }

    [Fact]
    public void ObstaclesFlyAtSteadySpeedOrStayAndRemoveThemselvesPastMinusThirty()
    {
        Play("down 900 1400");
        RunUntil(3, () => Obstacles.Length == 0);
        GameObject resting = Obstacles.Single();
        resting.GetComponent<ObstacleScript>().type = "NOMOVMENT";
        RunUntil(6, () => Obstacles.Length == 1);
        GameObject flying = Obstacles.Last();
        RunUntil(10);
        // The steady speed is -(5 + SpeedModifer) along z: -5 for an Asteroid and -7 for a Rock,
        // checked to one decimal.
        Assert.Equal(-5 - flying.GetComponent<ObstacleScript>().SpeedModifer, flying.GetComponent<Rigidbody>().velocity.z, 1);

        // This works because the overloaded == makes a destroyed object equal null.
        RunUntil(30, () => flying != null);
        Assert.True(flying == null && main.StartLewel);
        Assert.True(resting.transform.position == new Vector3(0, 0, 12));
        Assert.Contains(GameObject.FindGameObjectsWithTag("explosion"), explosion => explosion.transform.position.z < -30);
        Play("up");
        Assert.Empty(Obstacles);
    }

    [Fact]
    public void BackgroundScrollsTintsAndAnimatesOnlyDuringRun()
    {
        GameObject stars = GameObject.Find("Stars");
        Material material = stars.GetComponent<Renderer>().material;
        var textures = new HashSet<Texture>();
        Play("down 900 1400");
        RunUntil(2.2f, () => textures.Add(material.mainTexture) || true);
        // mainTexture starts as null, so null plus the three StarsList textures give four distinct
        // values.
        Assert.Equal(4, textures.Count);
        Assert.Equal(Time.time * 0.1f, material.mainTextureOffset.y, 4);
        Assert.Equal(0.8f, material.color.b);
        Assert.True(stars.GetComponent<Animation>().isPlaying);
        Assert.Equal(-3 * Time.time, GameObject.Find("StarDust").transform.position.z, 3);
        Assert.Equal(-0.5f * Time.time, GameObject.Find("Nebula").transform.position.y, 3);

        Play("up");
        Assert.False(stars.GetComponent<Animation>().isPlaying);
        Assert.Equal(1, material.color.b);
    }

    [Fact]
    public void AdIsShownAtMostOncePerDelayAndAMissingAdRestartsTheWait()
    {
        Play("down 900 1400");
        RunUntil(6);
        Play("up", "down 900 1400", "up");
        Assert.Equal(1, Advertisement.shownCount);

        Advertisement.loaded = false;
        RunUntil(12);
        Play("down 900 1400", "up");
        Advertisement.loaded = true;
        // The missing ad at 12 s restarts the wait. At 15 s, only 3 s later, no ad is shown; at
        // 17.5 s, more than 5 s after 12, the second one is.
        RunUntil(15);
        Play("down 900 1400", "up");
        Assert.Equal(1, Advertisement.shownCount);
        RunUntil(17.5f);
        Play("down 900 1400", "up");
        Assert.Equal(2, Advertisement.shownCount);
    }

    [Fact]
    public void EscapeQuitsAndUnknownLinesAreRefused()
    {
        // "jump" becomes "jump1", which Command does not know, so no frame runs.
        Assert.False(GameScene.Command("jump"));
        Play("key escape");
        Assert.True(Application.quitRequested);
    }
}
