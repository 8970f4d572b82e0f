/*
 * Drives a four-ring combination puzzle. Start picks one of four combo sets at random, stores the
 * pick in DataManager and loads phase 1 of it. Each phase names one ring and three accepted
 * combos, A, B and C, and pairs each combo with its own angle and direction. Update compares
 * PuzzleRoom2Controller's entered combo with all three every frame. A match goes through
 * PuzzleSolve, which resets the dial, zeroes the tick count, rotates the phase's ring, advances
 * phaseKey and reloads the config for the new phase, so phases 1 to 4 work rings 0 to 3 in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;


public class PuzzleRoom2Maze1 : MonoBehaviour
{
    #region ALLVARS
    
    /// <summary>
    /// Start sets this to the instance that started most recently.
    /// </summary>
    public static PuzzleRoom2Maze1 Ins;

    /// <summary>
    /// This stays between 1 and 4 while a config case matches, and PuzzleSolve raises it by one for
    /// each accepted combo. Above 4 no case matches, so the phase-4 lists, angles and directions
    /// stay loaded.
    /// </summary>
    public int phaseKey;
    /// <summary>
    /// Selects which of the four Puzzle methods supplies the configs, from 1 to 4.
    /// </summary>
    public int puzzleChoice;

    /// <summary>
    /// The ring index passed to RingRotate. Each phase sets it to phaseKey minus one.
    /// </summary>
    int ringNum;
    /// <summary>
    /// These are the three combos accepted in the current phase, and every phase load replaces
    /// them. A match needs the same entries in the same order, so ["Left","Right"] does not match
    /// ["Left","Right","Left"].
    /// </summary>
    public List<string> comboKeyA;
    public List<string> comboKeyB;
    public List<string> comboKeyC;
    /// <summary>
    /// The duration passed to RingRotate for every ring turn, the same for all phases and combos.
    /// </summary>
    private float ringTime = 8;
    /// <summary>
    /// The ring angle used when combo A, B or C matches, following the same letter.
    /// </summary>
    private float ringAngA;
    private float ringAngB;
    private float ringAngC;
    /// <summary>
    /// PuzzleSolve checks this gate. Update sets it just before each call, and phases 2 to 4 clear
    /// it when they load.
    /// </summary>
    private bool solve;
    /// <summary>
    /// The direction argument for RingRotate that is paired with each combo of the same letter.
    /// </summary>
    private bool leftA;
    private bool leftB;
    private bool leftC;


    #endregion

    private void Start()
    {
        Ins = this;

        // the puzzle phases are chosen at random
        puzzleChoice = Random.Range(1, 5);
        DataManager.Ins.puzzle2choice = puzzleChoice;

        // phaseKey must be 1 before the first load, because every Puzzle method switches on it.
        phaseKey = 1;
        switch (puzzleChoice)
        {
            case 1:
                PuzzleOne();
                break;
            case 2:
                PuzzleTwo();
                break;
            case 3:
                PuzzleThree();
                break;
            case 4:
                PuzzleFour();
                break;
        }
    }

    //Puzzle One for Ring 1 has 8 states
    public void PuzzleOne()
    {
        // Loads the ring, combos, angles and directions for the current phaseKey. A value outside
        // 1 to 4 leaves all these fields as they were.
        switch (phaseKey)
        {
            case 1://in Solve State A-L-R-L(Advance Quest 1)
                // Phase 1 does not clear solve, because only Start loads it, and at that point
                // solve is still false.
                ringNum = 0;
                comboKeyA = new List<string>() { "Left", "Right", "Left" };
                comboKeyB = new List<string>() { "Left", "Right", "Right" };
                comboKeyC = new List<string>() { "Right", "Left" };

                // For example, if comboEnter is ["Left","Right","Left"], Update matches comboKeyA,
                // and ring 0 turns 180 degrees over ringTime with leftA true. phaseKey then
                // becomes 2, and case 2 loads ring 1.
                ringAngA = 180;
                ringAngB = 190;
                ringAngC = 120;
                leftA = true;
                leftB = false;
                leftC = true;
                break;
            case 2://in Solve State B-R-L(Fall back Quest 1)
                // Clearing solve here does not stop the next match, because Update sets it again
                // right before calling PuzzleSolve.
                solve = false;
                ringNum = 1;
                comboKeyA = new List<string>() { "Right", "Left", "Right" };
                comboKeyB = new List<string>() { "Right", "Right" };
                comboKeyC = new List<string>() { "Left", "Left", "Right"};

                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 152;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
            case 3://in Solve State C-L-L-L-L(Fall Back Second quest)
                solve = false;
                ringNum = 2;
                comboKeyA = new List<string>() { "Left", "Left", "Left", "Left" };
                comboKeyB = new List<string>() { "Right", "Right", "Right" };
                comboKeyC = new List<string>() { "Right", "Left", "Right", "Left" };
                
                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 160;
                leftA = true;
                leftB = true;
                leftC = false;
                break;
            case 4://in Solve State D-R-R-R-L(Hard mode quest)
                solve = false;
                ringNum = 3;
                comboKeyA = new List<string>() { "Right", "Left" };
                comboKeyB = new List<string>() { "Right", "Right", "Right" };
                comboKeyC = new List<string>() { "Left", "Right" };

                ringAngA = 180;
                ringAngB = 170;
                ringAngC = 170;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
        }
    }
    //Puzzle Two for Ring 1 has 8 States
    public void PuzzleTwo()
    {
        // Follows the same phase layout as PuzzleOne with this choice's own combos. In phase 1
        // here, ["Right","Right","Right"] is combo A, which turns ring 0 by 180 degrees with leftA
        // true.
        switch (phaseKey)
        {
            case 1://in Solve State R-R-R-L(Advance Quest 2)
                ringNum = 0;
                comboKeyA = new List<string>() { "Right", "Right", "Right" };
                comboKeyB = new List<string>() { "Right", "Left" };
                comboKeyC = new List<string>() { "Right", "Right","Left" };
                ringAngA = 180;
                ringAngB = 190;
                ringAngC = 160;
                leftA = true;
                leftB = false;
                leftC = true;
                break;
            case 2://in Solve State A-R-L(Fall back Quest 2)
                solve = false;
                ringNum = 1;
                comboKeyA = new List<string>() { "Left", "Right", "Left" };
                comboKeyB = new List<string>() { "Right", "Right" };
                comboKeyC = new List<string>() { "Left", "Left" };

                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 152;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
            case 3://in Solve State B-R-R-L-L(Fall Back Second quest)
                solve = false;
                ringNum = 2;
                comboKeyA = new List<string>() { "Right", "Left"};
                comboKeyB = new List<string>() { "Right", "Right", "Left" };
                comboKeyC = new List<string>() { "Left", "Right" };

                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 160;
                leftA = true;
                leftB = true;
                leftC = false;
                break;
            case 4://in Solve State C-R-L-R-L(Hard mode quest)
                solve = false;
                ringNum = 3;
                comboKeyA = new List<string>() { "Left", "Right", "Left", "Right" };
                comboKeyB = new List<string>() { "Right", "Right", "Left" };
                comboKeyC = new List<string>() { "Right", "Left", "Right", "Left" };

                ringAngA = 180;
                ringAngB = 170;
                ringAngC = 170;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
        }
    }
    //Puzzle Three for Ring 1 has 8 States
    public void PuzzleThree()
    {
        // Follows the same phase layout as PuzzleOne. In phase 1 combo A has four entries, so a
        // shorter entry that begins the same way matches nothing.
        switch (phaseKey)
        {
            case 1://in Solve State R-L-R-R-L(Advance Quest 3)
                ringNum = 0;
                comboKeyA = new List<string>() { "Left","Right", "Right", "Left" };
                comboKeyB = new List<string>() { "Right", "Right" ,"Left"};
                comboKeyC = new List<string>() { "Right", "Left" };
                ringAngA = 180;
                ringAngB = 190;
                ringAngC = 160;
                leftA = true;
                leftB = false;
                leftC = true;
                break;
            case 2://in Solve State A-R-L(Fall back Quest 3)
                solve = false;
                ringNum = 1;
                comboKeyA = new List<string>() { "Left", "Right" };
                comboKeyB = new List<string>() { "Right", "Right" };
                comboKeyC = new List<string>() { "Right","Left" };

                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 152;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
            case 3://in Solve State B-R-R-L-L(Fall Back Second quest)
                solve = false;
                ringNum = 2;
                comboKeyA = new List<string>() { "Right", "Right","Left" };
                comboKeyB = new List<string>() { "Left","Right" };
                comboKeyC = new List<string>() { "Right", "Left","Right" };

                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 160;
                leftA = true;
                leftB = true;
                leftC = false;
                break;
            case 4://in Solve State C-L-R-L-R(Hard mode quest)
                solve = false;
                ringNum = 3;
                comboKeyA = new List<string>() { "Left", "Left", "Left" };
                comboKeyB = new List<string>() { "Left", "Right" };
                comboKeyC = new List<string>() { "Right","Left" };

                ringAngA = 180;
                ringAngB = 170;
                ringAngC = 170;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
        }
    }
    //Puzzle Four for Ring 1 has 8 States
    public void PuzzleFour()
    {
        // Follows the same phase layout as PuzzleOne. In phase 4, combo C turns ring 3 by 100
        // degrees, where the other choices use 170.
        switch (phaseKey)
        {
            case 1://in Solve State R-R-L-L(Advance Quest 4)
                ringNum = 0;
                comboKeyA = new List<string>() { "Right", "Right"};
                comboKeyB = new List<string>() { "Right", "Left" };
                comboKeyC = new List<string>() { "Left", "Left" };
                ringAngA = 180;
                ringAngB = 190;
                ringAngC = 160;
                leftA = true;
                leftB = false;
                leftC = true;
                break;
            case 2://in Solve State A-R-R-L(Fall back Quest 4)
                solve = false;
                ringNum = 1;
                comboKeyA = new List<string>() { "Right","Left","Right", "Right" };
                comboKeyB = new List<string>() { "Right", "Right" };
                comboKeyC = new List<string>() { "Right","Left","Right", "Left" };

                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 152;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
            case 3://in Solve State B-L-L-R-R(Fall Back Second quest)
                solve = false;
                ringNum = 2;
                comboKeyA = new List<string>() { "Left","Left","Right" };
                comboKeyB = new List<string>() { "Right","Right" };
                comboKeyC = new List<string>() { "Right","Left"};

                ringAngA = 180;
                ringAngB = 177;
                ringAngC = 160;
                leftA = true;
                leftB = true;
                leftC = false;
                break;
            case 4://in Solve State C-R-R-L-L(Hard mode quest)
                solve = false;
                ringNum = 3;
                comboKeyA = new List<string>() { "Right", "Right" };
                comboKeyB = new List<string>() { "Left", "Left" };
                comboKeyC = new List<string>() { "Right","Left","Right" };

                ringAngA = 180;
                ringAngB = 170;
                ringAngC = 100;
                leftA = false;
                leftB = false;
                leftC = true;
                break;
        }
    }

    // this function handles what will move and how based off key inputs and the current phase. It starts in the update function
    private void PuzzleSolve(float angle, float time, bool direction)
    {
        // The order of steps matters here. The dial and tick count are reset and the ring is
        // turned before phaseKey advances, because ringNum still holds the finished phase's ring
        // until the Puzzle method below reloads it.
        if (solve)
        {
            PuzzleRoom2Controller.Ins.DialReset();

            PuzzleRoom2Controller.Ins.totalTic = 0;
            PuzzleRoom2Controller.Ins.RingRotate(ringNum, angle, time, direction);
            // For example, phaseKey 2 becomes 3, and the reload changes ringNum from 1 to 2.
            phaseKey++;
            switch (puzzleChoice)
            {
                case 1:
                    PuzzleOne();
                    break;
                case 2:
                    PuzzleTwo();
                    break;
                case 3:
                    PuzzleThree();
                    break;
                case 4:
                    PuzzleFour();
                    break;
            }
        }
    }

    //in this function I check for the combo from the enter the combo section from the input script against the solve combo needed from the current function
    //I then grab the inputs that trigger the ring rotation and then emtpy the combo string
    public void Update()
    {
        // This runs every frame, so a combo that stays in comboEnter is compared again on the next
        // frame against whatever lists are loaded by then.
        if (PuzzleRoom2Controller.Ins.comboEnter.SequenceEqual(comboKeyA))
        {
            solve = true;
            PuzzleSolve(ringAngA, ringTime, leftA);  
        }
        // B and C are tested after A in the same frame, against lists that PuzzleSolve may already
        // have replaced with the next phase's.
        if (PuzzleRoom2Controller.Ins.comboEnter.SequenceEqual(comboKeyB))
        {
            solve = true;
            PuzzleSolve(ringAngB, ringTime, leftB);
        }
        if (PuzzleRoom2Controller.Ins.comboEnter.SequenceEqual(comboKeyC))
        {
            solve = true;
            PuzzleSolve(ringAngC, ringTime, leftC);
        }
    }
}
