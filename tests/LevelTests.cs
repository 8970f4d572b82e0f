// What each puzzle area does, through the example's level. Seed 5 gives: pressure choice 2 with switch counts 1 - 1 - 2
// (switch 2 once, then 3 twice, then 1 once), room 1 choice 1, room 2 choice 4, room 3 choice 1, room 4 choice 4.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    static Level Play(params string[] actions)
    {
        var level = new Level(5);
        Do(level, actions);
        return level;
    }

    static void Do(Level level, params string[] actions)
    {
        foreach (string action in actions)
        {
            string[] words = action.Split(' ');
            level.Run(words[0], words.Length > 1 ? words[1] : null);
        }
    }

    static string[] Repeat(string action, int times) => Enumerable.Repeat(action, times).ToArray();

    static void AssertCompleted(bool roomComplete, bool companion, string name)
    {
        Assert.True(roomComplete && companion);
        Assert.Equal(name, DataManager.Ins.assignedComp);
        Assert.False(DoorControllerPuzzle.Ins.DoorLock || PlayerBehavior.Ins.inPuzzleRoom);
    }

    static string Playing(string name) => GameObject.Find(name).GetComponent<Animator>().state;

    static readonly string[] Valves = { "valve 1", "valve 2", "valve 3", "valve 4" };
    static readonly string[] SwitchSolve = { "switch 2", "switch 3", "switch 3", "switch 1" };

    [Fact]
    public void LookReportsAnInteractableWithinTwoUnitsOnly()
    {
        Level level = Play("look switch1");
        Assert.False(RayCastController.Ins.interact);
        Do(level, Valves);
        Do(level, "look switch1");
        Assert.True(RayCastController.Ins.interact);
        Assert.Equal("Switch", RayCastController.Ins.objectTag);
        Assert.Same(GameObject.Find("switch1").transform, RayCastController.Ins.objectTrans);
        Camera.main.transform.position = GameObject.Find("switch1").transform.position - new Vector3(0, 0, 3);
        Engine.Step();
        Assert.False(RayCastController.Ins.interact);
    }

    [Fact]
    public void TurningAllFourValvesLightsTheNoticeAndOpensTheSwitches()
    {
        Level level = Play(Valves.Take(3).ToArray());
        Assert.NotEqual(8, GameObject.Find("switch1").layer);
        Do(level, "valve 4");
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal("Turn", Playing("ValveStand" + i)));
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal(0, GameObject.Find("valve" + i).layer));
        Assert.Equal(new Color(0, 1, 0), PressurePuzzle.Ins.noticeLight.color);
        Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(8, GameObject.Find("switch" + i).layer));
    }

    [Fact]
    public void SwitchesInOrderOpenTheDoor()
    {
        Play(Valves.Concat(SwitchSolve).ToArray());
        Assert.Equal("Open", Playing("DoorFrame"));
        Assert.True(DataManager.Ins.pressureSolved);
        Assert.Equal(0.9693f, PressurePuzzle.Ins.wheelLED.GetColor("_EmissionColor").g);
    }

    [Fact]
    public void ALockedSwitchClearsTheCountsAndPutsTheLeversBack()
    {
        Level level = Play(Valves.Concat(new[] { "switch 2", "switch 3", "switch 1" }).ToArray());
        Assert.Equal(new[] { 0f, 7.5f, 0f }, Enumerable.Range(1, 3).Select(i => GameObject.Find("switch" + i).transform.localPosition.y));
        Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(8, GameObject.Find("switch" + i).layer));
        Assert.False(DataManager.Ins.pressureSolved);
        Do(level, SwitchSolve);
        Assert.True(DataManager.Ins.pressureSolved);
    }

    [Fact]
    public void LoadingRestoresValvesSwitchesAndDoor()
    {
        Level level = Play("loadvalve 1", "loadvalve 2", "loadvalve 3", "loadvalve 4", "loadvalve 5");
        Assert.All(Enumerable.Range(1, 4), i => Assert.Equal("Turn", Playing("ValveStand" + i)));
        Assert.All(Enumerable.Range(1, 3), i => Assert.Equal(8, GameObject.Find("switch" + i).layer));
        Do(level, "loaddata");
        Assert.Equal("Open", Playing("DoorFrame"));
        Assert.Equal(0, GameObject.Find("switch1").layer);
    }

    [Fact]
    public void SlidingTheBlocksHomeCompletesRoom1()
    {
        int[] moves = { 3, 4, 1, 6, 8, 3, 4, 1, 6, 8, 3, 7, 2, 4, 1, 5, 4, 1, 5, 6, 8, 5, 7, 2, 1, 4, 6, 7 };
        Level level = Play("wait 0.2");
        Do(level, moves.Take(27).Select(b => "block " + b).ToArray());
        Assert.False(DataManager.Ins.PuzzleRoom1Complete);
        Do(level, "block 7");
        Assert.Equal(Enumerable.Range(0, 8).Select(i => "Space" + i + " Block" + (i + 1)).Append("Space8 -"), level.AreaLines().ElementAt(1).Substring(8).Split(", "));
        AssertCompleted(DataManager.Ins.PuzzleRoom1Complete, DataManager.Ins.Shurin, "Shurin");
        Assert.Null(GameObject.Find("Room1Trigger"));
        Assert.Null(GameObject.Find("Puzzle1SpinUp"));
        Assert.All(Enumerable.Range(1, 8), n => Assert.Equal(2, GameObject.Find("Block" + n + "(Clone)").layer));
        Assert.Equal(2, GameObject.Find("EbuttonP1").layer);
    }

    [Fact]
    public void ABlockAwayFromTheFreeSpaceStays()
    {
        Level level = Play("wait 0.2");
        Vector3 before = GameObject.Find("Block4(Clone)").transform.position;
        AudioSource.Started.Clear();
        Do(level, "block 4");
        Assert.Equal(before, GameObject.Find("Block4(Clone)").transform.position);
        Assert.Equal("3/0", Assert.Single(AudioSource.Started).name);
    }

    [Fact]
    public void DiallingTheFourPhasesCompletesRoom2()
    {
        Level level = Play();
        for (int phase = 1; phase <= 4; phase++)
        {
            Assert.Equal(phase, PuzzleRoom2Maze1.Ins.phaseKey);
            Assert.False(DataManager.Ins.PuzzleRoom2Complete);
            Do(level, "right", "wait 4.5", "wait 4.5", "wait 8");
        }
        AssertCompleted(DataManager.Ins.PuzzleRoom2Complete, DataManager.Ins.Amada, "Amada");
        Assert.Null(GameObject.Find("Puzzle2SpinUp"));
    }

    [Fact]
    public void PuzzleTwosFirstPhaseTakesRightRightLeft()
    {
        var level = new Level(1);
        Assert.Equal(2, PuzzleRoom2Maze1.Ins.puzzleChoice);
        Do(level, "right", "wait 9", "left", "wait 4.5");
        Assert.Equal(2, PuzzleRoom2Maze1.Ins.phaseKey);
    }

    [Fact]
    public void ResettingTheMazeTurnsEverythingBack()
    {
        Level level = Play("resetmaze");
        Assert.Equal("0/0", Assert.Single(AudioSource.Started).name);
        Do(level, "right", "wait 9", "wait 8", "left", "wait 4.5");
        Assert.Equal(new[] { "Left" }, PuzzleRoom2Controller.Ins.comboEnter);
        Assert.Equal(2, PuzzleRoom2Maze1.Ins.phaseKey);
        Do(level, "resetmaze");
        Assert.Empty(PuzzleRoom2Controller.Ins.comboEnter);
        Assert.Equal(1, PuzzleRoom2Maze1.Ins.phaseKey);
        Assert.Equal(1, Math.Abs(GameObject.Find("Dial").transform.rotation.w), 3);
        Assert.Equal(1, Math.Abs(GameObject.Find("Ring0").transform.rotation.w), 3);
    }

    [Fact]
    public void MovingThePieceThroughTheMazeCompletesRoom3()
    {
        Level level = Play("core on", "move 3", "move 2", "move 2", "move 2", "move 2", "move 4");
        Assert.False(DataManager.Ins.PuzzleRoom3Complete);
        Do(level, "move 2");
        AssertCompleted(DataManager.Ins.PuzzleRoom3Complete, DataManager.Ins.Wilrem, "Wilrem");
        Assert.False(Puzzle3Master.Ins._rotateCore || Puzzle3Master.Ins.enabled);
    }

    [Fact]
    public void TakersAndStopsBlockThePieceButNotTheDriver()
    {
        Level level = Play("move 2", "move 3", "move 3", "move 2", "move 4");
        Transform piece = GameObject.Find("Piece").transform;
        Assert.Equal("room 3: piece x 2, angle 60 | core turning False", level.AreaLines().ElementAt(3));
        Do(level, "drive 4", "drive 1");
        Assert.Equal(0, piece.localPosition.x, 3);
        Assert.Equal(1, Math.Abs(piece.localRotation.w), 3);
    }

    static readonly string[] WheelSolve = Repeat("wheel 1", 4).Concat(Repeat("wheel 3", 3)).Concat(Repeat("wheel 4", 6)).Append("wheel 5").ToArray();

    [Fact]
    public void TurningTheWheelsHomeCompletesRoom4()
    {
        Level level = Play();
        foreach (string press in WheelSolve.Take(13))
        {
            Do(level, press);
            Assert.False(DataManager.Ins.PuzzleRoom4Complete);
        }
        Do(level, "wheel 5");
        AssertCompleted(DataManager.Ins.PuzzleRoom4Complete, DataManager.Ins.Ark, "Ark");
        Assert.False(Puzzle4Controller.Ins.enabled);
    }

    [Theory]
    [InlineData(true, "Open")]
    [InlineData(false, null)]
    public void TheMasterDoorOpensOnceAllFourRoomsAreComplete(bool room3Complete, string door)
    {
        Level level = Play();
        DataManager.Ins.PuzzleRoom1Complete = DataManager.Ins.PuzzleRoom2Complete = true;
        DataManager.Ins.PuzzleRoom3Complete = room3Complete;
        Do(level, WheelSolve);
        Assert.True(DataManager.Ins.PuzzleRoom4Complete);
        Assert.Equal(door, Playing("MasterDoorFrame"));
    }
}
