using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the scenes that example/ registers through the stand-in's frame loop.</summary>
public class GameTests {
    readonly StringWriter printed = new StringWriter();

    static GameTests() { Scenes.Register(); }

    public GameTests() { System.Console.SetOut(printed); }

    static void Run(int frames, params string[] keys) {
        Engine.Hold(keys);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static void Load(string level) {
        Application.LoadLevel(level);
        // The load happens in this frame, which also sends Start to every script of the new scene.
        Run(1);
    }

    // Loads a level and runs out its four-second countdown.
    static void Play(string level) {
        Load(level);
        // 200 frames at 0.02 s make the four seconds.
        Run(200);
    }

    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    static GameObject Player { get { return GameObject.Find("playerSystem"); } }

    /// <summary>
    /// Indexes follow scene order, so Healthy(0) is the one placed at (-3, -3), and a figure
    /// infected later comes after the first infected one.
    /// </summary>
    static whites Healthy(int i) { return (whites)Tagged("white")[i].GetComponent("whites"); }

    static blackScript Infected(int i) { return (blackScript)Tagged("black")[i].GetComponent("blackScript"); }

    static void MoveTo(GameObject g, Vector3 position) { g.transform.position = position; }

    static float Distance(Transform a, Vector3 b) {
        Vector3 d = a.position - b;
        return Mathf.Sqrt(d.x * d.x + d.z * d.z);
    }

    // The player touches the only infected figure, which leaves no infected one.
    static void Win(string level) {
        Play(level);
        MoveTo(Player, Infected(0).transform.position);
        Run(3);
    }

    [Fact]
    public void MenusTakeTheirKeys() {
        Load("splashScreen");
        Run(1, "x");
        // x stays held across both runs, yet the splash screen advances only once, to
        // instructions; a fresh key is needed there.
        Run(2, "x");
        Assert.Equal("instructions", Application.loadedLevelName);
        Run(1);
        Run(2, "space");
        Assert.Equal("level0", Application.loadedLevelName);
        Load("winScreen");
        Run(5, "w");
        Assert.Equal("winScreen", Application.loadedLevelName);
        Run(2, "return");
        Assert.Equal("splashScreen", Application.loadedLevelName);
    }

    [Fact]
    public void CountdownReleasesEveryFigureAfterFourSeconds() {
        Load("level0");
        Assert.Contains("sound sound321", printed.ToString());
        Renderer shown = (Renderer)Tagged("start")[0].GetComponent("Renderer");
        foreach (string texture in new[] { "tex2", "tex3", "go" }) {
            // Each 50 frames is one second of the countdown.
            Run(50);
            Assert.Equal(texture, shown.material.mainTexture.name);
        }
        Assert.False(Infected(0).canMove);
        Run(50);
        Assert.Empty(Tagged("start"));
        Assert.True(Infected(0).canMove);
        Assert.True(Healthy(0).canMove && Healthy(1).canMove);
        Assert.True(((playerScript)Player.GetComponent("playerScript")).stuck);
    }

    [Fact]
    public void PlayerWalksTurnsAndStaysInside() {
        Load("level0");
        Run(50, "w");
        // Held w does not move the player during the countdown.
        Assert.Equal(-1, Player.transform.position.z);
        Run(150);
        Run(10, "w");
        float z = Player.transform.position.z;
        Assert.True(z > -0.8f);
        Run(5, "s");
        Assert.True(Player.transform.position.z < z);
        Run(1, "a");
        Assert.True(Player.transform.forward.x < 0);
        Run(2, "d");
        Assert.True(Player.transform.forward.x > 0);
        // Outside the walls; one frame of triggers pushes the player back near the inner faces at
        // x = 5 and z = 3.8.
        MoveTo(Player, new Vector3(7, 0, 6));
        Run(1);
        Assert.InRange(Player.transform.position.x, 4.8f, 5);
        Assert.InRange(Player.transform.position.z, 3.6f, 3.8f);
    }

    [Fact]
    public void InfectedChasesTheNearestHealthyFigure() {
        Play("level0");
        // At (2, 2) this figure is far nearer the infected one than the other healthy figure is,
        // so the chase turns toward +x.
        MoveTo(Healthy(1).gameObject, new Vector3(2, 0, 2));
        Run(10);
        Assert.True(Infected(0).transform.position.x > 0.1f);
    }

    [Fact]
    public void TouchedHealthyFigureTurnsInfected() {
        Play("level0");
        Vector3 at = Healthy(0).transform.position;
        MoveTo(Infected(0).gameObject, at);
        Run(1);
        Assert.Single(Tagged("white"));
        Assert.Equal(2, Tagged("black").Length);
        blackScript infected = Infected(1);
        // The new infected figure is placed where the healthy one stood.
        Assert.True(Distance(infected.transform, at) < 0.1f);
        Run(50);
        Assert.True(infected.canMove);
        // Within 50 frames the new infected figure is free and has left that spot.
        Assert.True(Distance(infected.transform, at) > 0.1f);
    }

    [Fact]
    public void HealthyFigureFleesAndIsPushedByThePlayer() {
        Play("level0");
        Vector3 threat = Infected(0).transform.position;
        float before = Distance(Healthy(0).transform, threat);
        Run(5);
        Assert.True(Distance(Healthy(0).transform, threat) > before);
        whites pushed = Healthy(1);
        // 0.3 behind on z: their boxes, 0.5 deep each, overlap by 0.2, so the player touches it
        // from the -z side.
        MoveTo(Player, pushed.transform.position - new Vector3(0, 0, 0.3f));
        Run(1);
        float z = pushed.transform.position.z;
        Run(5);
        Assert.True(pushed.transform.position.z > z);
        Assert.Contains("sound soundHitWall", printed.ToString());
    }

    [Fact]
    public void PlayerKillsInfectedFigure() {
        Play("level0");
        Vector3 at = Infected(0).transform.position;
        MoveTo(Player, at);
        Run(1);
        Assert.Empty(Tagged("black"));
        Assert.Contains("sound soundKillInfected", printed.ToString());
        Assert.True(GameObject.Find("bortolo_v1").animation.IsPlaying("attack"));
        // The death effect appears where the infected figure stood.
        Assert.True(Distance(GameObject.Find("death").transform, at) < 0.1f);
    }

    [Fact]
    public void WinLoadsTheNextLevel() {
        Win("level0");
        Assert.Contains("sound soundBeatLevel", printed.ToString());
        Assert.Contains("Yay you won", printed.ToString());
        // 150 frames (3 s) after the win the level is still level0; the next level loads in the
        // frame after.
        Run(150);
        Assert.Equal("level0", Application.loadedLevelName);
        Run(1);
        Assert.Equal("level1", Application.loadedLevelName);
        Win("level7");
        Run(1);
        Assert.Equal("level8", Application.loadedLevelName);
        Win("level9");
        Run(1);
        Assert.Equal("winScreen", Application.loadedLevelName);
        Win("level0");
        // Return during the wait loads the next level within two frames.
        Run(2, "return");
        Assert.Equal("level1", Application.loadedLevelName);
    }

    [Fact]
    public void LastHealthyFigureTouchedLosesAndReturnReplays() {
        Play("level2");
        MoveTo(Infected(0).gameObject, Healthy(0).transform.position);
        Run(1);
        Assert.DoesNotContain("soundOhhLose", printed.ToString());
        // The first touch left one healthy figure and no loss; this second touch infects the last
        // one.
        MoveTo(Infected(0).gameObject, Healthy(0).transform.position);
        Run(2);
        Assert.Contains("sound soundOhhLose", printed.ToString());
        Assert.NotNull(GameObject.Find("lossOverlay"));
        Assert.NotNull(GameObject.Find("restart"));
        Run(2, "return");
        Assert.Equal("level2", Application.loadedLevelName);
        Assert.Equal(2, Tagged("white").Length);
        Assert.Null(GameObject.Find("lossOverlay"));
    }

    [Fact]
    public void FiguresAnimate() {
        Load("level0");
        Assert.True(Infected(0).animation.IsPlaying("dmoveanim"));
        Assert.Equal(WrapMode.Loop, Infected(0).animation.wrapMode);
        Run(50);
        Assert.True(Healthy(0).animation.IsPlaying("uninfectedanim") && Healthy(1).animation.IsPlaying("uninfectedanim"));
    }

    [Fact]
    public void FiguresBumpingEachOther() {
        Play("level0");
        // An infected figure nearer to its target than the one it bumps into backs off.
        GameObject prefab = Healthy(0).black;
        Object.Instantiate(prefab, new Vector3(0.5f, 0, -3), new Quaternion());
        MoveTo(Infected(0).gameObject, new Vector3(0.8f, 0, -3));
        Run(2);
        float x = Infected(0).transform.position.x;
        Run(5);
        Assert.True(Infected(0).transform.position.x < x);

        // A healthy figure stops on touching another healthy one.
        Play("level0");
        // 0.3 apart on x against a box width of 0.5, so they overlap.
        MoveTo(Healthy(1).gameObject, Healthy(0).transform.position + new Vector3(0.3f, 0, 0));
        Run(1);
        Assert.False(Healthy(0).canMove || Healthy(1).canMove);

        // The player is pushed back from a wall or a healthy figure, and held for 0.5 s after the latter.
        Play("level0");
        // At z = 3.6 the player's box (half depth 0.25) reaches into the wall centred at 4.3 with
        // half depth 0.5: 0.7 < 0.75.
        MoveTo(Player, new Vector3(-1, 0, 3.6f));
        Run(1);
        Assert.True(Player.transform.position.z < 3.6f);
        MoveTo(Player, Healthy(0).transform.position);
        Run(1);
        Vector3 held = Player.transform.position;
        // 20 frames of w are 0.4 s, within the 0.5 s hold; the 10 more frames pass it.
        Run(20, "w");
        Assert.Equal(held.z, Player.transform.position.z);
        Run(10, "w");
        Assert.True(Player.transform.position.z > held.z);
    }
}
