/*
 * Plays the game through Program.Play as typed lines and checks the returned screen lines,
 * component fields and console output. Most tests start from Calm, which loads the room with its
 * opening problems cleared and new ones held off, so only the problems a test raises itself
 * appear. At puts a player on an object and presses a button in one line, and Until steps single
 * frames to time a countdown. Engine, Input and PlayerPrefs are static, so each test rebuilds the
 * scenes with Program.Start and depends on xUnit running a class's tests one after another. Output
 * must be set before the actions whose log a test reads.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each of the game's features played through the example's scenes, the stand-in's frames and typed input.
public class GameTests
{
    static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static string Play(string line) => Program.Play(line);

    static StringWriter Output()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    // The game room, with the problems of its start put right and no more to come, so that a test's own are the only ones.
    static GameManager Calm()
    {
        // After this line the log already holds the two opening problems, as the first test
        // checks.
        Program.Start();
        Play("SceneLoader.LoadScene=1");
        // 1000 s is far beyond Until's 100 s cap, so no further problem arrives during a test.
        Get<EventMangager>("eventManager").secondsBetweenProblems = 1000;
        foreach (GameObject o in Engine.objects)
        {
            o.GetComponent<WindowStatus>()?.isBroken = false;
            o.GetComponent<FireStatus>()?.burning = false;
            o.GetComponent<PipeStatus>()?.isBroken = false;
        }
        // One frame lets the scripts act on the cleared flags before the test starts.
        Play("");
        return Get<GameManager>("gameManager");
    }

    // The player (1 unless named) stands on the place and presses the button there.
    static string At(string place, string button, string player = "1")
    {
        // Moving the body also moves its hand and any held item. The overlap begins in the same
        // frame, because Triggers runs before Update reads the button. The button name gets the
        // player number, as in "use2".
        Find("player" + player).transform.position = Find(place).transform.position;
        return Play(button + player);
    }

    // Runs frames until done; the seconds that it took.
    static float Until(Func<bool> done)
    {
        float seconds = 0;
        // Each empty line is one 0.02 s frame. Summing 0.02f drifts slightly, which is why the
        // checks allow ±0.1 s. The loop stops after 100 s whatever happens.
        for (; !done() && seconds < 100; seconds += 0.02f)
            Play("");
        return seconds;
    }

    [Fact]
    public void RoundStartsWithTwoProblemsAndMoreComeAtShorterIntervals()
    {
        StringWriter log = Output();
        Program.Start();
        Play("SceneLoader.LoadScene=1");
        // Counts " broken" in the whole log, so problems from every earlier frame of this test are
        // included.
        Func<int> problems = () => Regex.Matches(log.ToString(), " broken").Count;
        Assert.Equal(2, problems());
        Play("15.2");
        Assert.Equal(3, problems());
        Play("13.2");
        Assert.Equal(3, problems());
        // The fourth problem lands between 28.4 s and 28.8 s, which matches 15 s plus 15 × 0.9 =
        // 13.5 s, that is 28.5 s.
        Play("0.4");
        Assert.Equal(4, problems());
    }

    [Fact]
    public void ScrewdriverFixesBrokenWindowAndOneLeftTooLongIsAStrike()
    {
        GameManager game = Calm();
        WindowEvent windows = Get<WindowEvent>("eventManager");
        windows.BreakWindow(Get<WindowStatus>("window5"));
        // An empty frame is needed before the screen shows the break.
        string screen = Play("");
        Assert.Contains("open: window5 |", screen);
        Assert.EndsWith("popups: window5Popup", screen);
        At("screwDriver", "pickup");
        screen = At("window5", "use");
        Assert.Contains("score: 1", screen);
        Assert.Contains("open: |", screen);
        Assert.EndsWith("popups:", screen);
        // Using the screwdriver again on the fixed window adds no point.
        Assert.Contains("score: 1", At("window5", "use"));
        windows.BreakWindow(Get<WindowStatus>("window6"));
        // 40 s is the window timeLimit set in the room. Timing out clears isBroken and gives one
        // strike.
        Assert.InRange(Until(() => !Get<WindowStatus>("window6").isBroken), 39.9f, 40.1f);
        Assert.Equal(1, game.strikes);
    }

    [Fact]
    public void WaterBucketPutsOutFireForAPointAndOneLeftTooLongIsAStrike()
    {
        GameManager game = Calm();
        FireEvent fires = Get<FireEvent>("eventManager");
        fires.ActivateProblem(Get<FireStatus>("fire2"));
        string screen = Play("");
        Assert.Contains("fires: fire2 |", screen);
        Assert.Contains("score: 0", screen);
        At("bucket2", "pickup", "2");
        At("waterSource", "use", "2");
        // Player 2 stands on the fire holding water but presses nothing, so only player 1's use
        // puts it out.
        Find("player2").transform.position = Find("fire2").transform.position;
        At("bucket1", "pickup");
        At("waterSource", "use");
        screen = At("fire2", "use");
        Assert.Contains("score: 1 | hand1: bucket1 emptyBucket", screen);
        Assert.Contains("fires: |", screen);
        // Player 2's water on the fire that is already out adds no point.
        Assert.Contains("score: 1", Play("use2"));
        fires.ActivateProblem(Get<FireStatus>("fire3"));
        Assert.InRange(Until(() => !Get<FireStatus>("fire3").burning), 29.9f, 30.1f);
        Assert.Equal(1, game.strikes);
    }

    [Fact]
    public void DuctTapeFixesLeakingPipeAndOneLeftTooLongIsAStrike()
    {
        GameManager game = Calm();
        PipeEvent pipes = Get<PipeEvent>("eventManager");
        pipes.ActivateProblem(Get<PipeStatus>("pipe1"));
        string screen = Play("");
        Assert.Contains("oil: pipe1 |", screen);
        Assert.EndsWith("popups: pipe1Popup", screen);
        At("ductTape", "pickup");
        screen = At("pipe1", "use");
        Assert.Contains("score: 1", screen);
        Assert.Contains("oil: |", screen);
        Assert.EndsWith("popups:", screen);
        Assert.Contains("score: 1", At("pipe1", "use"));
        pipes.ActivateProblem(Get<PipeStatus>("pipe0"));
        Assert.InRange(Until(() => !Get<PipeStatus>("pipe0").isBroken), 29.9f, 30.1f);
        Assert.Equal(1, game.strikes);
    }

    [Fact]
    public void FurnaceOpensOnItsTimerCoalClosesItAndOneLeftTooLongIsAStrikeWithoutAPoint()
    {
        StringWriter log = Output();
        GameManager game = Calm();
        FurnaceEvent furnace = Get<FurnaceEvent>("eventManager");
        At("bucket1", "pickup");
        // Using the coal bucket on the still-closed furnace must give no point and print no
        // exception, which Engine.Call would log.
        At("coalBox", "use");
        Assert.Contains("score: 0", At("furnace", "use"));
        Assert.DoesNotContain("Exception", log.ToString());
        // The furnace opens at some time between minBreakTime 20 s and maxBreakTime 40 s.
        Assert.InRange(Until(() => furnace.isActive), 19.9f, 40.1f);
        string screen = Play("");
        Assert.Contains("open: furnace |", screen);
        Assert.EndsWith("popups: furnacePopup", screen);
        At("coalBox", "use");
        screen = At("furnace", "use");
        Assert.Contains("score: 1", screen);
        Assert.Contains("open: |", screen);
        // Waits for the next opening, then lets it run out: that gives a strike, while the points
        // stay at 1.
        Until(() => furnace.isActive);
        Assert.InRange(Until(() => !furnace.isActive), 29.9f, 30.1f);
        Assert.Equal(1, game.strikes);
        Assert.Equal(1, game.points);
    }

    [Fact]
    public void BucketFillsOnlyWhenEmptyAndEmptiesWhenDropped()
    {
        Calm();
        At("bucket1", "pickup");
        At("coalBox", "use");
        Assert.Contains("hand1: bucket1 coalBucket", At("waterSource", "use"));
        // The gameManager object has no collider and no other collider reaches its spot, so pickup
        // there drops the held bucket, which turns back to empty.
        At("gameManager", "pickup");
        Assert.Equal("emptyBucket", Get<SpriteRenderer>("bucket1").sprite.name);
        At("bucket1", "pickup");
        Assert.Contains("hand1: bucket1 waterBucket", At("waterSource", "use"));
    }

    [Fact]
    public void PickupSwapsOrDropsItemsAndTheWrongItemChangesNothing()
    {
        GameManager game = Calm();
        At("screwDriver", "pickup");
        Assert.Contains("hand1: ductTape", At("ductTape", "pickup"));
        Assert.Null(Find("screwDriver").transform.parent);
        // Pickup on an empty spot drops the tape, so hand1 leaves the screen.
        Assert.DoesNotContain("hand1", At("gameManager", "pickup"));
        Get<FireEvent>("eventManager").ActivateProblem(Get<FireStatus>("fire0"));
        // The screwdriver used on a fire leaves it burning and gives no point.
        At("screwDriver", "pickup");
        Assert.Contains("fires: fire0 |", At("fire0", "use"));
        Assert.Equal(0, game.points);
    }

    [Fact]
    public void AxesMoveTurnAndAnimateThePlayer()
    {
        Calm();
        // 0.5 s is 25 frames, and at speed 4 that is 2 units. Player 1 goes from x = -1 to 1.0,
        // then from y = 0 to 2.0 facing 90°, and a frame without axes shows idle.
        Assert.Contains("P1 (1.0,0.0) 0° walk", Play("0.5 Horizontal1=1"));
        Assert.Contains("P1 (1.0,2.0) 90° walk", Play("0.5 Vertical1=1"));
        Assert.Contains("P1 (1.0,2.0) 90° idle", Play(""));
    }

    [Fact]
    public void EachStrikeSoundsAndShowsAndTheThirdEndsTheRound()
    {
        StringWriter log = Output();
        GameManager game = Calm();
        for (int i = 1; i <= 3; i++)
        {
            game.TakeStrike();
            Assert.Contains("strikes " + i, Play(""));
        }
        Assert.Equal(3, Regex.Matches(log.ToString(), @"\(sound\) strike").Count);
        // The round ends about 2 s after the third strike: the game is still in the room at 1.9 s
        // and on the score screen 0.2 s later.
        Assert.StartsWith("scene 1", Play("1.9"));
        Assert.StartsWith("scene 2", Play("0.2"));
        game = Calm();
        // With two strikes already, two pipes left leaking from the same moment time out together
        // after 30 s, and the round must still end.
        game.strikes = 2;
        foreach (PipeStatus pipe in new[] { Get<PipeStatus>("pipe0"), Get<PipeStatus>("pipe1") })
        {
            pipe.elapsedSec = 0;
            Get<PipeEvent>("eventManager").ActivateProblem(pipe);
        }
        Assert.StartsWith("scene 2", Play("32.1"));
    }

    [Fact]
    public void ScoreScreenShowsScoreAndBestHighscoreAcrossRounds()
    {
        // PlayerPrefs persist across tests in the same process, so the expected highscore is the
        // larger of any earlier saved one and this test's best round of 2.
        int best = Math.Max(PlayerPrefs.GetInt("Highscore"), 2);
        foreach (int points in new[] { 2, 1 })
        {
            GameManager game = Calm();
            At("screwDriver", "pickup");
            for (int i = 0; i < points; i++)
            {
                Get<WindowEvent>("eventManager").BreakWindow(Get<WindowStatus>("window0"));
                Assert.Contains("score: " + (i + 1), At("window0", "use"));
            }
            game.strikes = 3;
            // Setting strikes to 3 directly ends the round, and 2.1 s covers the 2 s wait before
            // the score screen.
            Assert.Equal("scene 2 | totalPoints: " + points + " | highscore: " + best + " | menu: Menu", Play("2.1"));
            Assert.StartsWith("scene 0", Play("SceneLoader.LoadScene=0"));
        }
    }

    [Fact]
    public void SceneLoaderLoadsTheMenusChoiceAndExitGameEndsTheRun()
    {
        StringWriter output = Output();
        Console.SetIn(new StringReader("SceneLoader.LoadScene=1\n"));
        Program.Main();
        // After ExitGame the trailing empty line is never read, because Main checks quit first, so
        // this run shows the menu twice.
        Console.SetIn(new StringReader("SceneLoader.ExitGame\n\n"));
        Program.Main();
        // Keeps the first seven characters, such as "scene 1", to drop the labels.
        string[] scenes = output.ToString().Split('\n').Where(l => l.StartsWith("scene")).Select(l => l.Substring(0, 7)).ToArray();
        Assert.Equal(new[] { "scene 0", "scene 1", "scene 0", "scene 0" }, scenes);
    }

    [Fact]
    public void AudioManagerPlaysLoopsAndStopsClipsByName()
    {
        StringWriter log = Output();
        Calm();
        // The test expects the partial name "ala" to play the clip named alarm.
        Play("AudioManager.PlaySound=ala");
        Play("AudioManager.PlaySoundLoop=music");
        Play("AudioManager.StopPlaying=music");
        Assert.EndsWith("(sound) alarm\n(sound) music (loop)\n(sound stops) music\n", log.ToString());
        Assert.False(Get<AudioManager>("audioManager").sourceLoop.isPlaying);
    }

    [Fact]
    public void TestParticleSystemPlaysWhileItsFlagIsSet()
    {
        StringWriter log = Output();
        Program.Start();
        // Built directly in the menu scene. The next frame runs its Start and its Update.
        TestParticleSystem test = new GameObject("debug").AddComponent<TestParticleSystem>();
        test.oil = test.gameObject.AddComponent<ParticleSystem>();
        test.play = true;
        Play("");
        Assert.True(test.oil.isPlaying);
        test.play = false;
        Play("");
        Assert.False(test.oil.isPlaying);
        // The log must hold exactly these two lines and nothing else.
        Assert.Equal("iets anders\niets\n", log.ToString());
    }
}
