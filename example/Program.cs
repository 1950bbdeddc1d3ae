// The host's part, as Unity would do it from the scene files (which are not written): builds the
// scenes and prefabs in code, feeds held keys from standard input and prints the game's state.
using UnityEngine;

/// <summary>
/// Each builder makes templates with new GameObject, which stay out of the scene, and puts copies
/// in only through Place; a template that is never placed lives on only as a field value.
/// </summary>
public static class Scenes {
    /// <summary>Registers the scenes in build order, under the names that finisher loads.</summary>
    public static void Register() {
        Engine.AddScene("splashScreen", Menu);
        Engine.AddScene("instructions", Menu);
        // Build indexes: splashScreen 0, instructions 1, level0 to level9 at 2 to 11, winScreen
        // 12; all ten levels share one layout.
        for (int i = 0; i < 10; i++) Engine.AddScene("level" + i, Level);
        Engine.AddScene("winScreen", Menu);
    }

    static void Menu() {
        GameObject menu = Template("menu");
        menu.AddComponent<finisher>();
        Place(menu);
    }

    static void Level() {
        // Never placed: the infected figure and the player keep this template in their fields, and
        // since it lies outside their hierarchies the copies Place makes still point at it.
        GameObject finisherPrefab = Template("finisher");
        finisherPrefab.AddComponent<finisher>();
        GameObject lossOverlay = Template("lossOverlay");
        lossOverlay.AddComponent<guiscript>().restart = Template("restart");

        GameObject infected = Figure("blackSystem", "black");
        blackScript b = infected.AddComponent<blackScript>();
        // The carrot is a child, so each placed copy's carrot field is redirected to that copy's
        // own carrot.
        b.carrot = Carrot(infected);
        b.speed = 1;
        b.soundKillInfected = Clip("soundKillInfected");
        b.soundOhhLose = Clip("soundOhhLose");
        b.restart = lossOverlay;
        b.death = Template("death");
        b.finisher = finisherPrefab;
        infected.AddComponent<blackAnims>();

        GameObject healthy = Figure("whiteSystem", "white");
        whites w = healthy.AddComponent<whites>();
        // The infected template itself, not a placed figure; the tests instantiate it through this
        // field.
        w.black = infected;
        w.carrot = Carrot(healthy);
        w.speed = 0.6f;
        w.soundHitWall = Clip("soundHitWall");
        healthy.AddComponent<whiteAnims>();

        GameObject player = Figure("playerSystem", "player");
        playerScript p = player.AddComponent<playerScript>();
        p.carrot = Carrot(player);
        GameObject model = Template("bortolo_v1");
        // The player gets its Animation on this model child, since Figure leaves it off the player
        // itself.
        model.AddComponent<Animation>();
        model.transform.parent = player.transform;
        p.speed = 1.5f;
        p.soundBeatLevel = Clip("soundBeatLevel");
        p.finisher = finisherPrefab;

        GameObject countdown = Template("countdown");
        countdown.tag = "start";
        countdown.AddComponent<Renderer>();
        threetwoone t = countdown.AddComponent<threetwoone>();
        t.tex2 = new Texture { name = "tex2" };
        t.tex3 = new Texture { name = "tex3" };
        t.go = new Texture { name = "go" };
        t.sound321 = Clip("sound321");

        GameObject holder = Template("whiteHolder");
        holder.AddComponent<whiteHolderScript>().whites = healthy;

        Place(Template("ground"));
        // Inner faces lie at z = ±3.8 (4.3 minus half of depth 1) and x = ±5 (5.5 minus half of
        // width 1).
        Wall(0, 4.3f, 12, 1);
        Wall(0, -4.3f, 12, 1);
        Wall(5.5f, 0, 1, 9);
        Wall(-5.5f, 0, 1, 9);
        Place(player, -1, -1);
        Place(healthy, -3, -3);
        Place(healthy, 3, -3);
        Place(infected, 0, 3);
        Place(countdown);
        Place(holder);
    }

    static GameObject Template(string name) { return new GameObject(name); }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    // A figure: a trigger box and a carrot child a little ahead, along which every script steps.
    static GameObject Figure(string name, string tag) {
        GameObject g = Template(name);
        g.tag = tag;
        g.AddComponent<Collider>().size = new Vector3(0.5f, 1, 0.5f);
        if (tag != "player") g.AddComponent<Animation>();
        return g;
    }

    static GameObject Carrot(GameObject figure) {
        GameObject carrot = Template("carrot");
        // Set before parenting: the figure template sits at the origin unturned and the parent
        // setter keeps world position, so the carrot ends 0.3 ahead along the figure's forward.
        carrot.transform.position = new Vector3(0, 0, 0.3f);
        carrot.transform.parent = figure.transform;
        return carrot;
    }

    static void Wall(float x, float z, float width, float depth) {
        GameObject wall = Template("wall");
        wall.AddComponent<Collider>().size = new Vector3(width, 1, depth);
        Place(wall, x, z);
    }

    static void Place(GameObject template, float x = 0, float z = 0) {
        // A default Quaternion is yaw 0, so every placed object faces +z.
        Object.Instantiate(template, new Vector3(x, 0, z), new Quaternion());
    }
}

public static class Program {
    public static void Main() {
        Scenes.Register();
        // Only marks the scene as pending; it is built in the first frame that the first input
        // line runs.
        Application.LoadLevel("splashScreen");
        string line;
        while ((line = System.Console.ReadLine()) != null) {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            int frames;
            if (words.Length == 0 || !int.TryParse(words[0], out frames)) {
                System.Console.WriteLine("a line is: frames [keys held]");
                continue;
            }
            // Keys after the count replace those held before, so a line with a count alone
            // releases every key; e.g. "50 w" holds w for one second of game time.
            Engine.Hold(words[1..]);
            for (int i = 0; i < frames; i++) Engine.Frame();
            System.Console.WriteLine(Status());
        }
    }

    public static string Status() {
        GameObject player = GameObject.Find("playerSystem");
        // Shows - when no object is named playerSystem, as in the menu scenes.
        string at = player == null ? "-" : string.Format("({0:0.00}, {1:0.00})", player.transform.position.x, player.transform.position.z);
        return string.Format("{0} t={1:0.00} player={2} healthy={3} infected={4}", Application.loadedLevelName, Time.time,
            at, GameObject.FindGameObjectsWithTag("white").Length, GameObject.FindGameObjectsWithTag("black").Length);
    }
}
