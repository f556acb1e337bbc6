// The engine's part for the game's scripts: builds the scenes in code, runs the frames and feeds them typed input.
// Each line: an optional number of seconds to run (frames of 0.02 s; one frame when there is none), then tokens:
// Axis=value holds that axis through those frames, a bare button name is pressed on the first of them, and
// Component.Method or Component.Method=arg calls that public method in the scene on the first frame, as a button's click.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame's length. Play turns seconds into a count of these, so 0.5 becomes 25 frames and
    /// 15.2 becomes 760.
    /// </summary>
    const float frameTime = 0.02f;

    /// <summary>
    /// Prints the menu's screen, then one screen line for each input line. Engine.quit is checked
    /// before each read, so once a click calls Application.Quit no further line is read, even if
    /// input remains.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Play(line));
        }
    }

    /// <summary>
    /// The scenes are listed in build-index order (0 menu, 1 room, 2 score screen), so
    /// SceneManager.LoadScene(1) builds Room. Resetting quit lets a new run start after an earlier
    /// one ended with Application.Quit. Load builds the menu at once but runs no frame, so no
    /// script's Start has run when the first screen is returned.
    /// </summary>
    public static string Start()
    {
        Engine.scenes = new List<Action> { Menu, Room, ScoreScreen };
        Engine.quit = false;
        Engine.Load(0);
        return Screen();
    }

    public static string Play(string line)
    {
        // Clicks happen here while the tokens are read, before any frame runs. A click that loads
        // a scene only sets Engine.pending, which the first Step applies.
        string[] tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        foreach (string token in tokens)
        {
            // The checks run in this order: a number sets the length, a dotted name is a click
            // with the text after '=' as its argument, name=value holds an axis, and anything else
            // is a button. So "1.5" is a duration and "Horizontal1=1" is an axis. An axis value
            // that float.Parse rejects throws out of Play, and the line runs no frame.
            string[] parts = token.Split('=');
            // A later number replaces an earlier one. Very short times still run one frame: 0.01 /
            // 0.02 rounds to 0, and Math.Max raises it to 1.
            if (float.TryParse(token, out float seconds))
                frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
            else if (parts[0].Contains('.'))
                Click(parts[0].Split('.'), parts.Length > 1 ? parts[1] : null);
            else if (parts.Length > 1)
                Input.axes[parts[0]] = float.Parse(parts[1]);
            else
                Input.buttonsDown.Add(token);
        }
        // The loop stops early once a script quits. Engine.Step clears the buttons at the end of
        // the first frame, so a button counts as pressed for one frame only, while an axis stays
        // set for every frame of the line.
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Step(frameTime);
        }
        // Clearing the axes keeps a held axis from carrying over into the next line.
        Input.axes.Clear();
        return Screen();
    }

    /// <summary>
    /// Searches objects in creation order for the first active one with a component whose exact
    /// type name matches, so only one component is called and a subclass does not match its base's
    /// name. The argument is converted to the method's first parameter type:
    /// "SceneLoader.LoadScene=1" passes the int 1. A method with no parameters gets no argument,
    /// even if one was typed. With no active match nothing happens.
    /// </summary>
    static void Click(string[] call, string arg)
    {
        foreach (GameObject o in Engine.objects)
        {
            Component target = o.components.Find(c => c.GetType().Name == call[0]);
            if (target == null || !o.activeInHierarchy)
                continue;
            var method = target.GetType().GetMethod(call[1]);
            var parameters = method.GetParameters();
            method.Invoke(target, parameters.Length == 0 ? null : new[] { Convert.ChangeType(arg, parameters[0].ParameterType) });
            return;
        }
    }

    // One line of what the screen shows.
    public static string Screen()
    {
        // Labels and player lines come in object creation order. The room's extra fields are
        // appended after all of them in a fixed order, so "score: 1 | hand1: ..." shows the hands
        // right after the last label.
        string screen = "scene " + Engine.scene, hands = "", open = "", fires = "", oil = "", popups = "";
        int strikes = 0;
        foreach (GameObject o in Engine.objects)
        {
            // Inactive objects add nothing, and that includes children of inactive parents, such
            // as hidden popups.
            if (!o.activeInHierarchy)
                continue;
            if (o.GetComponent<Text>() != null)
                screen += " | " + o.name + ": " + o.GetComponent<Text>().text;
            // Counts strike animators whose "stiked" parameter is true. A parameter that was never
            // set does not count.
            if (o.GetComponent<Animator>()?.parameters.GetValueOrDefault("stiked") is true)
                strikes++;
            PlayerMovement player = o.GetComponent<PlayerMovement>();
            // The angle is rounded, then wrapped into 0 to 359: -90 shows as 270 and 450 as 90.
            if (player != null)
                screen += string.Format(" | P{0} ({1:0.0},{2:0.0}) {3:0}° {4}", player.player, o.transform.position.x, o.transform.position.y, (Math.Round(o.transform.rotation.eulerAngles.z) % 360 + 360) % 360, player.anim?.trigger);
            // An item counts as held when it has a parent. The line names that parent (the hand
            // object) and the item's current sprite, so a bucket shows as empty, water or coal.
            if (o.GetComponent<Item>() != null && o.transform.parent != null)
                hands += " | " + o.transform.parent.gameObject.name + ": " + o.name + " " + o.GetComponent<SpriteRenderer>().sprite?.name;
            if (o.GetComponent<SpriteRenderer>()?.sprite?.name.StartsWith("open") == true)
                open += " " + o.name;
            // Fire visuals are listed under their parent's name, so a burning fire shows as fireN.
            if (o.tag == "FireVisuals")
                fires += " " + o.transform.parent.gameObject.name;
            if (o.GetComponent<ParticleSystem>()?.isPlaying == true)
                oil += " " + o.name;
            if (o.name.EndsWith("Popup"))
                popups += " " + o.name;
        }
        // Only the room gets these fields, so the menu and score screen lines hold just the scene
        // number and the labels.
        if (Engine.scene == 1)
            screen += hands + " | strikes " + strikes + " | open:" + open + " | fires:" + fires + " | oil:" + oil + " | popups:" + popups;
        return screen;
    }

    /// <summary>
    /// Sets the world position before parenting, and SetParent keeps the world position, so x and y
    /// are world coordinates even for children. A collider is added only when the radius is
    /// positive, and that decides what a player's trigger can meet. Each new object joins
    /// Engine.objects, so the order of calls here is the order of Update, Screen and Click.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float radius = 0, string tag = "Untagged", GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.position = new Vector3(x, y, 0);
        if (radius > 0)
            o.AddComponent<Collider2D>().radius = radius;
        o.transform.SetParent(parent?.transform);
        return o;
    }

    static Text Label(string name, string text)
    {
        Text label = Make(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Placed one unit above its owner and parented to it, so it moves with the owner. It starts
    /// inactive and appears in Screen's popups only once it is activated.
    /// </summary>
    static GameObject Popup(GameObject parent)
    {
        GameObject popup = Make(parent.name + "Popup", parent.transform.position.x, parent.transform.position.y + 1, parent: parent);
        popup.SetActive(false);
        return popup;
    }

    /// <summary>
    /// A sprite carries only a name, and Screen and the tests tell sprites apart by that name.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// The play and quit labels are text only. The buttons work through typed clicks on the
    /// SceneLoader, such as "SceneLoader.LoadScene=1".
    /// </summary>
    static void Menu()
    {
        Label("play", "Play");
        Label("quit", "Quit");
        Make("buttons").AddComponent<SceneLoader>();
    }

    /// <summary>
    /// Both labels start empty. The score screen test expects them to show the round's points and
    /// the highscore.
    /// </summary>
    static void ScoreScreen()
    {
        score points = Make("scoreScreen").AddComponent<score>();
        points.totalPoints = Label("totalPoints", "");
        points.highscore = Label("highscore", "");
        Label("menu", "Menu");
        Make("buttons").AddComponent<SceneLoader>();
    }

    // The game room; where things stand is in the README.
    static void Room()
    {
        // The players come first: what they fix shows in the same frame.
        PlayerInteraction player1 = Player("1", -1), player2 = Player("2", 1);
        GameObject[] windows = new GameObject[12], fires = new GameObject[4], pipes = new GameObject[2];
        for (int i = 0; i < 12; i++)
        {
            // Windows at x = -11 + 2i run -11, -9, ..., 11 along y = 4, two units apart. A
            // player's radius 0.4 plus a window's 0.5 is 0.9, so a player overlaps at most one
            // window at a time.
            windows[i] = Make("window" + i, -11 + 2 * i, 4, 0.5f, "window");
            windows[i].AddComponent<WindowStatus>();
            windows[i].AddComponent<SpriteRenderer>();
            Location window = windows[i].AddComponent<Location>();
            window.openWindow = Art("openWindow");
            window.closedWindow = Art("closedWindow");
            window.WindowPopup = Popup(windows[i]);
        }
        for (int i = 0; i < 4; i++)
        {
            // The fire object has no collider itself. Its child fireVisuals sits on the same spot
            // with a collider, so reaching a fire means reaching its visuals, and the visuals' tag
            // lets Screen list burning fires.
            fires[i] = Make("fire" + i, -6 + 4 * i, -2, tag: "fire");
            fires[i].AddComponent<FireStatus>();
            fires[i].AddComponent<Location>().visuals = Make("fireVisuals" + i, -6 + 4 * i, -2, 0.5f, "FireVisuals", fires[i]);
        }
        for (int i = 0; i < 2; i++)
        {
            // Pipes sit at x = -10 and 10. Each gets its own ParticleSystem for oil, which Screen
            // lists while it plays.
            pipes[i] = Make("pipe" + i, -10 + 20 * i, -4, 0.5f, "OilPipe");
            pipes[i].AddComponent<PipeStatus>();
            Location pipe = pipes[i].AddComponent<Location>();
            pipe.oil = pipes[i].AddComponent<ParticleSystem>();
            pipe.PipePopup = Popup(pipes[i]);
        }
        GameObject furnace = Make("furnace", 0, -4, 0.5f, "Furnace");
        furnace.AddComponent<Location>();
        furnace.AddComponent<SpriteRenderer>().sprite = Art("closedFurnace");
        Make("waterSource", -4, 0, 0.5f, "watersource").AddComponent<Location>();
        Make("coalBox", 4, 0, 0.5f, "CoalBox").AddComponent<Location>();
        Tool("bucket1", -2, -1, "Bucket");
        Tool("bucket2", 2, -1, "Bucket");
        Tool("screwDriver", -2, 1, "ScrewDriver");
        Tool("ductTape", 2, 1, "DuctTape");

        GameManager gameManager = Make("gameManager").AddComponent<GameManager>();
        gameManager.score = Label("score", "0");
        gameManager.animators = new Animator[3];
        for (int i = 0; i < 3; i++)
            gameManager.animators[i] = Make("strike" + i).AddComponent<Animator>();
        // This clip is what the tests count in the log as "(sound) strike".
        gameManager.source = gameManager.gameObject.AddComponent<AudioSource>();
        gameManager.source.clip = new AudioClip { name = "strike" };

        AudioManager audio = Make("audioManager").AddComponent<AudioManager>();
        audio.source = audio.gameObject.AddComponent<AudioSource>();
        audio.sourceLoop = audio.gameObject.AddComponent<AudioSource>();
        audio.clips = new[] { new AudioClip { name = "music" }, new AudioClip { name = "alarm" }, new AudioClip { name = "splash" } };

        GameObject eventManager = Make("eventManager");
        // Both players get the same eventManager object, which carries the EventMangager and all
        // four event components.
        player1.eventManager = player2.eventManager = eventManager;
        EventMangager events = eventManager.AddComponent<EventMangager>();
        // With these values the tests see a new problem after 15 s and the next one 13.5 s after
        // that (15 × 0.9).
        events.secondsBetweenProblems = 15;
        events.accelerationRate = 0.9f;
        WindowEvent windowEvent = eventManager.AddComponent<WindowEvent>();
        windowEvent.windows = windows;
        // Time limits are in seconds. The tests see a window time out at 40 s, and the fire, pipe
        // and furnace at 30 s.
        windowEvent.timeLimit = 40;
        windowEvent.gameManager = gameManager;
        FireEvent fireEvent = eventManager.AddComponent<FireEvent>();
        fireEvent.fires = fires;
        fireEvent.timeLimit = 30;
        fireEvent.gameManager = gameManager;
        PipeEvent pipeEvent = eventManager.AddComponent<PipeEvent>();
        pipeEvent.pipes = pipes;
        pipeEvent.timeLimit = 30;
        pipeEvent.gameManager = gameManager;
        FurnaceEvent furnaceEvent = eventManager.AddComponent<FurnaceEvent>();
        furnaceEvent.furnacePopup = Popup(furnace);
        furnaceEvent.openFurnaceSprite = Art("openFurnace");
        furnaceEvent.closedFurnaceSprite = Art("closedFurnace");
        furnaceEvent.timeLimit = 30;
        // The furnace test waits between these two bounds, 20 s and 40 s, for the furnace to open.
        furnaceEvent.minBreakTime = 20;
        furnaceEvent.maxBreakTime = 40;
        furnaceEvent.gameManager = gameManager;
    }

    /// <summary>
    /// Every tool gets all three bucket sprites, not only the buckets. Its radius of 0.4 plus a
    /// player's 0.4 means the player's centre must be closer than 0.8 to reach it.
    /// </summary>
    static void Tool(string name, float x, float y, string tag)
    {
        GameObject tool = Make(name, x, y, 0.4f, tag);
        tool.AddComponent<SpriteRenderer>().sprite = Art(name);
        Item item = tool.AddComponent<Item>();
        item.emptyBucketSprite = Art("emptyBucket");
        item.waterBucketSprite = Art("waterBucket");
        item.coalBucketSprite = Art("coalBucket");
    }

    /// <summary>
    /// The body carries the collider and the Rigidbody2D, so Triggers pairs it with every other
    /// collider. The hand is a child half a unit to the right, so it moves with the body, and an
    /// item held under it is skipped as being below the body. Both components share the same number
    /// and hand.
    /// </summary>
    static PlayerInteraction Player(string number, float x)
    {
        GameObject body = Make("player" + number, x, 0, 0.4f, "Player");
        body.AddComponent<Rigidbody2D>();
        GameObject hand = Make("hand" + number, x + 0.5f, 0, parent: body);
        PlayerMovement movement = body.AddComponent<PlayerMovement>();
        movement.player = number;
        movement.hand = hand;
        movement.speed = 4;
        movement.sprite = Make("sprite" + number, x, 0, parent: body);
        movement.sprite.AddComponent<Animator>();
        PlayerInteraction interaction = body.AddComponent<PlayerInteraction>();
        interaction.player = number;
        interaction.hand = hand;
        return interaction;
    }
}
