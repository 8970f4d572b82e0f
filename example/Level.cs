// The host's part, in place of Unity's scene: builds the level in code as Unity would load it,
// steps frames and performs a player's actions. Placeholder art: blank materials, clips named group/clip.
// Areas stand 100 units apart; positions and colliders are chosen so that the scripts' own rules
// decide every result.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the puzzle level in code from plain GameObjects and the src scripts, then acts as the
/// player and reports what the scripts leave behind. The constructor seeds Random and builds the
/// shared managers and camera before the five areas, because the areas' builders and scripts rely
/// on the Ins fields that those managers' Awake sets; it then runs one frame. Run calls the
/// action's script through its static Ins, steps frames until nothing is busy, and returns the
/// state line of the action's area, which it keeps in lastArea for wait. The state lines read
/// positions, angles, animator states and colliders back from the built objects.
/// </summary>
public class Level
{
    /// <summary>
    /// Program takes the next command-line word as the argument only for these actions; loaddata,
    /// left, right and resetmaze take none.
    /// </summary>
    static readonly string[] ActionsWithArgument = { "valve", "switch", "loadvalve", "block", "core", "move", "drive", "wheel", "look", "wait" };
    /// <summary>
    /// The area whose line a wait reports; every other action sets it. Before any action it is
    /// progress, which AreaLine turns into the Progress line.
    /// </summary>
    string lastArea = "progress";

    public Level(int seed)
    {
        Engine.Reset();
        // Seeded before any script is added, so every Random draw from here on follows the seed.
        UnityEngine.Random.InitState(seed);
        // Shared managers come first because their Awake sets Ins fields that later builders use,
        // such as MasterController.Ins in BuildRoom1.
        BuildShared();
        BuildPressure();
        BuildRoom1();
        BuildRoom2();
        BuildRoom3();
        BuildRoom4();
        // Runs the first frame before any state is read.
        Engine.Step();
    }

    public static bool TakesArgument(string action) => ActionsWithArgument.Contains(action);

    // Performs one action, then runs frames until no tween or coroutine is under way ("wait S": S seconds);
    // gives the state line of the action's area.
    public string Run(string action, string argument = null)
    {
        // A missing or non-numeric argument gives 0. The core action compares the text instead, so
        // core on gives true and anything else gives false, while look and wait use the text as
        // given.
        int n = argument != null && int.TryParse(argument, out int value) ? value : 0;
        switch (action)
        {
            case "valve": PressurePuzzle.Ins.ValveCheck(n); break;
            case "switch": PressurePuzzle.Ins.SwitchRotate(n); break;
            case "loadvalve": PressurePuzzle.Ins.LoadValveData(n); break;
            case "loaddata": PressurePuzzle.Ins.LoadData(); break;
            // Block 3 means Block3(Clone), the name Instantiate gives a copy of the Block3 prefab.
            case "block": PuzzleOneManager.Ins.Interact(GameObject.Find("Block" + n + "(Clone)").transform); break;
            case "left": PuzzleRoom2Controller.Ins.RotateMaze(1); break;
            case "right": PuzzleRoom2Controller.Ins.RotateMaze(2); break;
            case "resetmaze": PuzzleRoom2Controller.Ins.ResetMaze(); break;
            case "core": Puzzle3Master.Ins.RotateCore(argument == "on"); break;
            // move and drive both act on room 3's one Piece, through two different scripts.
            case "move": Puzzle3Master.Ins.MovePiece(GameObject.Find("Piece").transform, n); break;
            case "drive": PuzzlePartsDriver.Ins.MovePiece(GameObject.Find("Piece").transform, n); break;
            case "wheel": Puzzle4Controller.Ins.WheelRotation(n); break;
            case "look":
                // The camera stands one unit on the -z side of the named object and looks along
                // +z. Its forward ray then meets the box that Make gives a layer-8 object, and the
                // look line reads what RayCastController made of it.
                Camera.main.transform.position = GameObject.Find(argument).transform.position - Vector3.forward;
                Camera.main.transform.rotation = Quaternion.identity;
                break;
            case "wait":
                // Runs whole frames for S seconds, rounded to the nearest frame: wait 1 at 0.02 s
                // a frame is 50 steps. It does not wait on Busy and leaves lastArea alone, so it
                // repeats the previous action's area.
                for (int i = (int)Math.Round(float.Parse(argument) / Engine.FrameTime); i > 0; i--) Engine.Step();
                return AreaLine(lastArea);
            // Program catches this, prints the message and exits with 2.
            default: throw new ArgumentException("unknown action: " + action);
        }
        // At least one frame runs even when the action starts nothing, then more while anything is
        // busy.
        do Engine.Step(); while (Engine.Busy);
        lastArea = action switch
        {
            "valve" or "switch" or "loadvalve" or "loaddata" => "pressure",
            "block" => "room 1",
            "left" or "right" or "resetmaze" => "room 2",
            "core" or "move" or "drive" => "room 3",
            "wheel" => "room 4",
            _ => "look",
        };
        return AreaLine(lastArea);
    }

    /// <summary>
    /// Used for the opening state: the five areas in a fixed order, with look and progress left
    /// out.
    /// </summary>
    public IEnumerable<string> AreaLines() => new[] { "pressure", "room 1", "room 2", "room 3", "room 4" }.Select(AreaLine);

    public string Choices()
    {
        DataManager d = DataManager.Ins;
        return $"choices: puzzle1 {d.puzzle1choice}, puzzle2 {d.puzzle2choice}, puzzle3 {d.puzzle3choice}, puzzle4 {d.puzzle4choice}";
    }

    public string Progress()
    {
        DataManager d = DataManager.Ins;
        // companion shows - while none is assigned; master door shows the state DoorCheck played
        // on MasterDoorFrame, or none.
        return $"progress: rooms complete {d.PuzzleRoom1Complete} {d.PuzzleRoom2Complete} {d.PuzzleRoom3Complete} {d.PuzzleRoom4Complete}" +
            $" | pressureSolved {d.pressureSolved} | companion {d.assignedComp ?? "-"} | DoorLock {DoorControllerPuzzle.Ins.DoorLock}" +
            $" | inPuzzleRoom {PlayerBehavior.Ins.inPuzzleRoom} | master door {Playing("MasterDoorFrame")}";
    }

    // The sounds started since the last call, each once, by clip name.
    public string Sounds()
    {
        // A clip started several times is listed once, at the place it first started.
        string names = string.Join(" ", AudioSource.Started.Select(c => c.name).Distinct());
        // Started is shared by every AudioSource, so clearing it makes the next call list only
        // later starts. Program calls this once after building to drop the first frame's sounds.
        AudioSource.Started.Clear();
        return "sounds: " + (names == "" ? "-" : names);
    }

    string AreaLine(string area)
    {
        switch (area)
        {
            case "pressure":
                PressurePuzzle p = PressurePuzzle.Ins;
                // A valve counts as turned when its stand's Animator last played Turn; the stand,
                // not the valve, holds the Animator.
                var turned = Enumerable.Range(1, 4).Where(i => Playing("ValveStand" + i) == "Turn");
                // Up means a local y above 3.75, halfway between a down lever's 0 and switch2's
                // starting 7.5, in the panel's unscaled units.
                var levers = Enumerable.Range(1, 3).Select(i => GameObject.Find("switch" + i).transform.localPosition.y > 3.75f ? "up" : "down");
                // The wheel LED's _EmissionColor is (0, 0, 0, 0) until something sets it, and
                // ColourName reads that as red.
                return $"pressure: valves turned [{string.Join(" ", turned)}] | notice light {ColourName(p.noticeLight.color)}" +
                    $" | switches on layer 8: {p.switch1.layer == 8 && p.switch2.layer == 8 && p.switch3.layer == 8}" +
                    $" | levers {string.Join(" ", levers)} | wheel LED {ColourName(p.wheelLED.GetColor("_EmissionColor"))}" +
                    $" | Door {Playing("DoorFrame")} | pressureSolved {DataManager.Ins.pressureSolved}";
            case "room 1":
                // Lists the holders in BlockHolder order, Space0 to Space8, each with the block
                // found on it or -.
                return "room 1: " + string.Join(", ", PuzzleOneManager.Ins.BlockHolder.Select(space => space.name + " " + BlockAt(space.position)));
            case "room 2":
                PuzzleRoom2Controller r = PuzzleRoom2Controller.Ins;
                return $"room 2: combo [{string.Join(" ", r.comboEnter)}] | phase {PuzzleRoom2Maze1.Ins.phaseKey}" +
                    $" | rings {string.Join(" ", r.Rings.Select(g => Angle(g.transform.localRotation, Vector3.up)))}" +
                    $" | ball at EndTrigger {r.Ball.bounds.Intersects(r.EndTrigger.bounds)}";
            case "room 3":
                Transform piece = GameObject.Find("Piece").transform;
                // core turning needs both the flag and the script enabled, so a disabled
                // Puzzle3Master reads False whatever _rotateCore holds.
                return $"room 3: piece x {piece.localPosition.x:0.##}, angle {Angle(piece.localRotation, Vector3.up)}" +
                    $" | core turning {Puzzle3Master.Ins._rotateCore && Puzzle3Master.Ins.enabled}";
            case "room 4":
                // Gives each wheel's angle about y; 0 is the solved angle, where BuildRoom4 places
                // its check.
                return "room 4: wheels " + string.Join(" ", Enumerable.Range(1, 5).Select(i => Angle(GameObject.Find("Wheel" + i).transform.localRotation, Vector3.forward)));
            case "look":
                RayCastController look = RayCastController.Ins;
                return look.interact ? $"look: interact True, tag {look.objectTag}, object {look.objectTrans.name}" : "look: interact False";
            default:
                return Progress();
        }
    }

    /// <summary>
    /// Gives the last state played, or none before any Play; the object must exist and carry an
    /// Animator.
    /// </summary>
    static string Playing(string name) => GameObject.Find(name).GetComponent<Animator>().state ?? "none";

    static string BlockAt(Vector3 at)
    {
        // Only spawned blocks are looked at. y is ignored, and the first block within half a unit
        // in both x and z wins.
        GameObject block = Enumerable.Range(1, 8).Select(n => GameObject.Find("Block" + n + "(Clone)"))
            .FirstOrDefault(b => b != null && Math.Abs(b.transform.position.x - at.x) < 0.5f && Math.Abs(b.transform.position.z - at.z) < 0.5f);
        return block == null ? "-" : block.name.Replace("(Clone)", "");
    }

    // Degrees, -180 to 180: about x for a vector that starts up, about y for one that starts forward.
    static int Angle(Quaternion q, Vector3 start)
    {
        Vector3 v = q * start;
        // A turn θ about x takes up to (0, cos θ, sin θ), and a turn θ about y takes forward to
        // (sin θ, 0, cos θ), so each Atan2 gives θ back. For example, Quaternion.Euler(90, 0, 0)
        // takes up to (0, 0, 1), and Atan2(1, 0) is 90. A half turn may come out as 180 or -180,
        // depending on the sign of rounding error.
        double radians = start.y > 0 ? Math.Atan2(v.z, v.y) : Math.Atan2(v.x, v.z);
        return (int)Math.Round(radians * 180 / Math.PI);
    }

    /// <summary>
    /// Green wins whenever g exceeds r; otherwise g above 0.5 is amber. So white (1, 1, 1) reads
    /// amber and black reads red.
    /// </summary>
    static string ColourName(Color c) => c.g > c.r ? "green" : c.g > 0.5f ? "amber" : "red";

    // An interactable (layer 8) gets a box for the camera's ray to meet.
    static GameObject Make(string name, Transform parent, Vector3 at, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        // false keeps at as a local position under parent; with a null parent it is the world
        // position.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = at;
        if (layer == 8) Box(go, Cube(0.5f));
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static Vector3 Cube(float side) => new Vector3(side, side, side);

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // Sets a numbered field such as valve1, as Unity's scene loading sets fields by name.
    static void Set(object script, string field, object value) => script.GetType().GetField(field).SetValue(script, value);

    void BuildShared()
    {
        var managers = new GameObject("Managers");
        managers.AddComponent<DataManager>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        audio.audioSources = Enumerable.Range(0, 8).Select(i => managers.AddComponent<AudioSource>()).ToArray();
        // Twelve groups of seventeen clips named group/clip, so PlaySound(2, 5) plays 2/5.
        audio.soundGroups = Enumerable.Range(0, 12).Select(g => Enumerable.Range(0, 17).Select(c => Clip(g + "/" + c)).ToArray()).ToArray();
        audio.puzzleRooms = new[] { Clip("puzzleRooms/0"), Clip("puzzleRooms/1") };
        MasterController master = managers.AddComponent<MasterController>();
        managers.AddComponent<DoorControllerPuzzle>().DoorLock = true;
        managers.AddComponent<PlayerBehavior>().inPuzzleRoom = true;
        GameObject doorFrame = Make("MasterDoorFrame", null, new Vector3(500, 0, 0));
        // The Animator goes on the frame, not on MasterDoor, because DoorCheck plays Open through
        // MasterDoor.GetComponentInParent. That call finds no Animator on the door and takes its
        // parent's.
        doorFrame.AddComponent<Animator>();
        master.MasterDoor = Make("MasterDoor", doorFrame.transform, Vector3.zero);
        GameObject camera = Make("Main Camera", null, new Vector3(0, 1.6f, -10), "MainCamera");
        camera.AddComponent<Camera>();
        // Its ray meets only layer 8, the layer whose objects Make gives a box.
        camera.AddComponent<RayCastController>().interactMask = 1 << 8;
    }

    void BuildPressure()
    {
        GameObject area = Make("PressureArea", null, Vector3.zero);
        PressurePuzzle pressure = area.AddComponent<PressurePuzzle>();
        for (int i = 1; i <= 4; i++)
        {
            // The stands sit at x -1, 1, 3 and 5 for i from 1 to 4.
            GameObject stand = Make("ValveStand" + i, area.transform, new Vector3(2 * i - 3, 1, -5));
            stand.AddComponent<Animator>();
            GameObject valve = Make("valve" + i, stand.transform, Vector3.zero, "Valve", 8);
            Set(pressure, "valve" + i, valve);
        }
        // the levers' art is a hundred times too large, so their panel is scaled down; switch2 starts up
        GameObject panel = Make("SwitchPanel", area.transform, new Vector3(0, 1, 5));
        panel.transform.localScale = Cube(0.01f);
        for (int i = 1; i <= 3; i++)
        {
            // The levers sit at x -100, 0 and 100 in panel units, which the 0.01 scale makes -1, 0
            // and 1 in the area.
            GameObject lever = Make("switch" + i, panel.transform, new Vector3(100 * i - 200, i == 2 ? 7.5f : 0, 0), "Switch");
            // A 50-unit box is half a unit in the world. The levers keep layer 0, so the camera's
            // ray misses them until something moves all three to layer 8, which the state line
            // checks.
            Box(lever, Cube(50));
            Set(pressure, "switch" + i, lever);
        }
        // A new Light is white, which the state line shows as amber until a script changes it.
        pressure.noticeLight = Make("NoticeLight", area.transform, new Vector3(0, 3, 5)).AddComponent<Light>();
        pressure.noticeMat = new Material { name = "noticeMat" };
        pressure.wheelLED = new Material { name = "wheelLED" };
        GameObject doorFrame = Make("DoorFrame", area.transform, new Vector3(0, 0, 10));
        doorFrame.AddComponent<Animator>();
        pressure.Door = Make("Door", doorFrame.transform, Vector3.zero);
        pressure.Wheel = Make("Wheel", area.transform, new Vector3(3, 2, 5));
    }

    void BuildRoom1()
    {
        GameObject room = Make("PuzzleRoom1", null, new Vector3(100, 0, 0));
        PuzzleOneManager manager = room.AddComponent<PuzzleOneManager>();
        // the holders' 3x3 grid, as PuzzleOneBlockInfo.CanIMove's neighbours describe it: rows 0 1 2, 3 8 4, 5 6 7
        int[] column = { 0, 1, 2, 0, 2, 0, 1, 2, 1 }, row = { 0, 0, 0, 1, 1, 2, 2, 2, 1 };
        manager.BlockHolder = Enumerable.Range(0, 9).Select(i =>
        {
            // x is 2·column and z is -2·row, so Space8, at column 1 and row 1, lands at (2, 0,
            // -2), the centre.
            GameObject space = Make("Space" + i, room.transform, new Vector3(2 * column[i], 0, -2 * row[i]));
            Box(space, Cube(0.5f), true);
            space.AddComponent<PuzzleOneChecker>();
            return space.transform;
        }).ToArray();
        // prefabs, out of the scene; their art is a hundred times too large, as the 0.0096 scale of their spawn says
        manager.Blocks = Enumerable.Range(1, 8).Select(n =>
        {
            // Kept out of the scene, so its scripts get no Awake until Instantiate copies it.
            var block = new GameObject("Block" + n, false) { tag = "Block", layer = 8 };
            // The box is 100 units here and 0.96 once spawned at scale 0.0096.
            Box(block, Cube(100));
            block.AddComponent<Rigidbody>();
            block.AddComponent<PuzzleOneBlockInfo>();
            return block;
        }).ToArray();
        manager.BlockIns = new List<GameObject>();
        manager.EbuttonP1 = Make("EbuttonP1", room.transform, new Vector3(-2, 1, 0), "Ebutton", 8);
        manager.roomTrigger = Make("Room1Trigger", room.transform, new Vector3(2, 0, 4));
        MasterController.Ins.Puzzle1SpinUp = Make("Puzzle1SpinUp", room.transform, new Vector3(2, 3, -2));
    }

    void BuildRoom2()
    {
        GameObject room = Make("PuzzleRoom2", null, new Vector3(200, 0, 0));
        PuzzleRoom2Controller controller = room.AddComponent<PuzzleRoom2Controller>();
        room.AddComponent<PuzzleRoom2Maze1>();
        controller.comboEnter = new List<string>();
        controller.ButtonLeft = Make("ButtonLeft", room.transform, new Vector3(-1, 1, -4), "Button", 8);
        controller.ButtonRight = Make("ButtonRight", room.transform, new Vector3(1, 1, -4), "Button", 8);
        controller.Reset = Make("ResetButton", room.transform, new Vector3(0, 0.5f, -4), "Button", 8);
        controller.Ebutton = Make("Ebutton2", room.transform, new Vector3(-3, 1, -4), "Ebutton", 8);
        controller.roomTrigger = Make("Room2Trigger", room.transform, new Vector3(0, 0, -8));
        // the dial turns about x; its tic, on the rim, meets BaseCount, RoundA, RoundB, RoundC a quarter turn apart, in that order turning left
        controller.Dial = Make("Dial", room.transform, new Vector3(0, 1, -2));
        controller.Tic = Box(Make("Tic", controller.Dial.transform, Vector3.up), Cube(0.2f));
        string[] marks = { "BaseCount", "RoundA", "RoundB", "RoundC" };
        for (int i = 0; i < 4; i++)
        {
            // Mark i is where the tic comes to after -90·i degrees about x. Room-local, that puts
            // BaseCount at (0, 2, -2), RoundA at (0, 1, -3), RoundB at (0, 0, -2) and RoundC at
            // (0, 1, -1).
            Set(controller, marks[i], Box(Make(marks[i], room.transform, new Vector3(0, 1, -2) + Quaternion.Euler(-90 * i, 0, 0) * Vector3.up), Cube(0.2f)));
        }
        controller.Rings = Enumerable.Range(0, 5).Select(i => Make("Ring" + i, room.transform, new Vector3(2 * i, 4, 4))).ToArray();
        // the ball rests at the bottom of the ring that the fourth phase turns; EndTrigger holds every place that phase can turn it to
        controller.Ball = Box(Make("Ball", controller.Rings[3].transform, new Vector3(0, -1.5f, 0)), Cube(0.3f));
        // At rest the ball sits at y 2.5, z 4 in the room, below EndTrigger's y range of 4.2 to
        // 5.8. A half turn of ring 3 about x carries it to y 5.5, z 4, inside the trigger, which
        // spans z 2.2 to 4.6 and x 5.5 to 6.5.
        controller.EndTrigger = Box(Make("EndTrigger", room.transform, new Vector3(6, 5, 3.4f)), new Vector3(1, 1.6f, 2.4f), true);
        MasterController.Ins.Puzzle2SpinUp = Make("Puzzle2SpinUp", room.transform, new Vector3(0, 3, -6));
    }

    // Room 3's cells: columns along the core's axis, 2 apart, and rows round it, 60 degrees apart.
    static Vector3 Cell(float x, int row) => new Vector3(x, 0, 0) + Quaternion.Euler(60 * row, 0, 0) * new Vector3(0, -2, 0);

    // The Takers of each puzzle prefab, as column (0 to 4) and row (-1 to 1); each leaves a way from (0, 0) out past column 4, row 0.
    static readonly int[][,] Mazes =
    {
        new[,] { { 1, 0 }, { 3, 0 }, { 2, -1 } },
        new[,] { { 1, 0 }, { 1, 1 }, { 3, -1 }, { 3, 0 } },
        new[,] { { 2, 0 }, { 2, 1 }, { 4, -1 } },
        new[,] { { 1, -1 }, { 1, 0 }, { 3, 0 }, { 3, 1 } },
    };

    void BuildRoom3()
    {
        GameObject room = Make("PuzzleRoom3", null, new Vector3(300, 0, 0));
        Puzzle3Master master = room.AddComponent<Puzzle3Master>();
        PuzzleRoom3Controller controller = room.AddComponent<PuzzleRoom3Controller>();
        room.AddComponent<PuzzlePartsDriver>();
        master.Takers = new List<GameObject>();
        master.core = new[] { room.AddComponent<AudioSource>(), room.AddComponent<AudioSource>() };
        master.puzzleSounds = new[] { Clip("core/0"), Clip("core/1"), Clip("core/2") };
        master.core[1].clip = master.puzzleSounds[1];
        master.puzzleRoom3Trigger = controller.p3Trigger = Make("Room3Trigger", room.transform, new Vector3(0, 0, -8));
        controller.Ebutton = Make("Ebutton3", room.transform, new Vector3(-3, 1, -4), "Ebutton", 8);
        GameObject core = Make("PuzzleCore", room.transform, new Vector3(0, 3, 0));
        master.PuzzleCore = core;
        controller.coreRotate = core.transform;
        // the core's own layers, from column -1 to 5, six blocks round each; Takers close the grid's left end and the rows beside the way out
        for (int column = -1; column <= 5; column++)
        {
            GameObject layer = Make("Layer" + column, core.transform, new Vector3(2 * column, 0, 0));
            for (int row = -2; row <= 3; row++)
            {
                // Takers fill column -1 at rows -1, 0 and 1, and column 5 at rows -1 and 1,
                // leaving column 5, row 0 open as the way out.
                bool taker = Math.Abs(row) <= 1 && (column == -1 || column == 5 && row != 0);
                // Cell(0, row) turns (0, -2, 0) by 60·row about x. Row 0 is straight below the
                // axis, row 1 is at (0, -1, -1.73), and rows -2 to 3 go once round.
                GameObject block = Make(taker ? "Taker" : "Block", layer.transform, Cell(0, row));
                if (taker) Box(block, Cube(1));
            }
        }
        // Each maze becomes an out-of-scene prefab, Puzzle1 to Puzzle4, with its Takers in the
        // same cell places as the core's own.
        GameObject[] puzzles = Mazes.Select((maze, i) =>
        {
            var puzzle = new GameObject("Puzzle" + (i + 1), false);
            for (int t = 0; t < maze.GetLength(0); t++)
            {
                // Two Takers in one column, as in the second maze, get two Layer objects of the
                // same name.
                GameObject layer = Make("Layer" + maze[t, 0], puzzle.transform, new Vector3(2 * maze[t, 0], 0, 0));
                Box(Make("Taker", layer.transform, Cell(0, maze[t, 1])), Cube(1));
            }
            return puzzle;
        }).ToArray();
        master.puzzleOne = puzzles[0];
        master.puzzleTwo = puzzles[1];
        master.puzzleThree = puzzles[2];
        master.puzzleFour = puzzles[3];
        // the stops lie along the rows beyond the top and bottom ones; the way out is past column 4, row 0
        master.upStop = Make("upStop", core.transform, Cell(4, 2));
        // An 11-unit box centred on x 4 spans -1.5 to 9.5 along the core. That covers columns 0 to
        // 4, at x 0 to 8, but not column -1 or column 5.
        Box(master.upStop, new Vector3(11, 0.5f, 0.5f));
        master.DownStop = Make("DownStop", core.transform, Cell(4, -2));
        Box(master.DownStop, new Vector3(11, 0.5f, 0.5f));
        // x 10 is column 5, and row 0 there is the cell the Takers leave open.
        master.endPoint = Make("endPoint", core.transform, Cell(10, 0));
        Box(master.endPoint, Cube(0.5f));
        // the piece turns with the core, about its axis; each detector stands one step away on its side
        GameObject piece = Make("Piece", core.transform, Vector3.zero, "Piece", 8);
        Box(Make("LeftDetect", piece.transform, Cell(-2, 0)), Cube(0.5f));
        Box(Make("RightDetect", piece.transform, Cell(2, 0)), Cube(0.5f));
        Box(Make("UpDetect", piece.transform, Cell(0, 1)), Cube(0.5f));
        Box(Make("DownDetect", piece.transform, Cell(0, -1)), Cube(0.5f));
    }

    void BuildRoom4()
    {
        GameObject room = Make("PuzzleRoom4", null, new Vector3(400, 0, 0));
        Puzzle4Controller controller = room.AddComponent<Puzzle4Controller>();
        Puzzle4RoomMaster roomMaster = room.AddComponent<Puzzle4RoomMaster>();
        roomMaster.Ebutton = Make("Ebutton4", room.transform, new Vector3(-3, 1, -4), "Ebutton", 8);
        roomMaster.RoomTrigger = Make("Room4Trigger", room.transform, new Vector3(0, 0, -8));
        // each wheel turns about y with its tic on the rim; its check stands where the tic is at the solved angle, 0
        for (int i = 1; i <= 5; i++)
        {
            GameObject wheel = Make("Wheel" + i, room.transform, new Vector3(3 * i, 1, 0), "Wheel", 8);
            Set(controller, "Wheel" + i, wheel.transform);
            Set(roomMaster, "Wheel" + i, wheel);
            // Unturned, the tic one unit forward lies at (3i, 1, 1), exactly where the check
            // stands. A quarter turn about y carries it to (3i + 1, 1, 0), clear of the check's
            // 0.2 box.
            Set(controller, "w" + i + "tic", Box(Make("w" + i + "tic", wheel.transform, Vector3.forward), Cube(0.2f)));
            Set(controller, "check" + i, Box(Make("check" + i, room.transform, new Vector3(3 * i, 1, 1)), Cube(0.2f)));
        }
    }
}
