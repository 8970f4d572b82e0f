/*
 * Drives a dial that records left and right turns as a combination, plus a set of rings and a ball
 * maze that ends at a trigger. RotateMaze starts the dial turning one way. FixedUpdate spins it
 * each physics step and counts one tick per full pass, and each tick goes through Uptic, which
 * appends the direction and checks it against PuzzleRoom2Maze1's comboKeyA. DialReset and
 * ResetMaze clear the entered combination; ResetMaze also returns the dial and rings to zero and
 * re-runs the chosen maze setup. When Ball reaches EndTrigger, completion is saved and CleanUp
 * shuts the room's controls.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleRoom2Controller : MonoBehaviour
{
    public static PuzzleRoom2Controller Ins;

    public GameObject ButtonLeft, ButtonRight, Reset, roomTrigger, Ebutton, Dial;
    public GameObject[] Rings;
    public Collider Tic, BaseCount, RoundA, RoundB, RoundC, EndTrigger, Ball;
    /// <summary>
    /// Only one direction is active at a time: RotateMaze clears the other flag whenever it sets
    /// one.
    /// </summary>
    public bool isRoatingRight, isRoatingLeft;
    public List<string> comboEnter;
    public float speed = 80.0f;
    /// <summary>
    /// Ticks counted per direction (each capped by Uptic), and totalTic, the number of leading
    /// entries that matched the key.
    /// </summary>
    public int rightTic, leftTic, totalTic;

    /// <summary>
    /// When uptic is true, a tick has just been counted and the Tic must pass RoundA, RoundB and
    /// RoundC in order before BaseCount counts again. It starts true so that the first pass over
    /// BaseCount is not counted.
    /// </summary>
    bool uptic = true, Ra, Rb, Rc, mazeReset, moveSFX, isReset;
    public bool canRotate, canLeave;

    void Start()
    {
        Ins = this;
        canRotate = true;
        canLeave = true;
    }

    /// <summary>
    /// Key 1 starts left rotation and key 2 starts right; repeating the active direction does
    /// nothing. Switching direction clears the Round flags so a partly armed tick does not carry
    /// over. The start-up sound plays only once until a reset clears moveSFX.
    /// </summary>
    public void RotateMaze(int key)
    {
        if (key == 1 && !isRoatingLeft)
        {
            isRoatingRight = false;
            Ra = false; Rb = false; Rc = false;
            isRoatingLeft = true;
            AudioManager.Ins.PlaySound(2, 2, 1, true);
            if (!moveSFX)
            {
                AudioManager.Ins.PlaySound(1, 4, 1);
                moveSFX = true;
            }
        }
        else if (key == 1 && isRoatingLeft)
        {
        }
        if (key == 2 && !isRoatingRight)
        {
            isRoatingLeft = false;
            Ra = false; Rb = false; Rc = false;
            isRoatingRight = true;
            AudioManager.Ins.PlaySound(2, 2, 1, true);
            if (!moveSFX)
            {
                AudioManager.Ins.PlaySound(1, 4, 1);
                moveSFX = true;
            }
        }
        else if (key == 2 && isRoatingRight)
        {
        }
    }

    /// <summary>
    /// Adds the direction only while its counter is 3 or less, so there are at most four Left and
    /// four Right entries. The check reads comboEnter[totalTic], and totalTic grows only on a
    /// match, so after one wrong entry every later tick compares that same entry and plays the
    /// failure clip until a reset. Example with key Left, Right: a left tick matches index 0
    /// (totalTic 1), a right tick matches index 1 (totalTic 2), and any further tick fails.
    /// </summary>
    void Uptic(int direction)
    {
        if (direction == 1 && leftTic <= 3)
        {
            leftTic++;
            comboEnter.Add("Left");
        }
        else if (direction == 2 && rightTic <= 3)
        {
            rightTic++;
            comboEnter.Add("Right");
        }
        if (totalTic < PuzzleRoom2Maze1.Ins.comboKeyA.Count && comboEnter[totalTic] == PuzzleRoom2Maze1.Ins.comboKeyA[totalTic])
        {
            AudioManager.Ins.audioSources[1].clip = AudioManager.Ins.puzzleRooms[0];
            AudioManager.Ins.audioSources[1].Play();
            totalTic++;
        }
        else
        {
            AudioManager.Ins.audioSources[1].clip = AudioManager.Ins.puzzleRooms[1];
            AudioManager.Ins.audioSources[1].Play();
        }
    }

    /// <summary>
    /// Turns ring key to an absolute X angle of x when left is true, or -x otherwise, over time
    /// seconds. canRotate stays false until the tween finishes.
    /// </summary>
    public void RingRotate(int key, float x, float time, bool left)
    {
        canRotate = false;
        AudioManager.Ins.PlaySound(11, 9, 7);
        if (left)
        {
            AudioManager.Ins.PlaySound(2, 9, 1, true);
            Rings[key].transform.DORotateQuaternion(Quaternion.Euler(x, 0, 0), time).SetEase(Ease.Linear).OnComplete(() =>
            {
                canRotate = true;
                AudioManager.Ins.StopSound(2, 9, 1);
                AudioManager.Ins.PlaySound(11, 9, 7);
            });
        }
        if (!left)
        {
            AudioManager.Ins.PlaySound(2, 9, 1, true);
            Rings[key].transform.DORotateQuaternion(Quaternion.Euler(-x, 0, 0), time).SetEase(Ease.Linear).OnComplete(() =>
            {
                canRotate = true;
                AudioManager.Ins.StopSound(2, 9, 1);
                AudioManager.Ins.PlaySound(11, 9, 7);
            });
        }
    }

    /// <summary>
    /// Clears the entry at once and snaps the dial to zero. Setting isReset lets the next ResetMaze
    /// run even though the dial has stopped.
    /// </summary>
    public void DialReset()
    {
        AudioManager.Ins.StopSound(2, 2, 1);
        AudioManager.Ins.PlaySound(1, 5, 1);
        comboEnter.Clear();
        totalTic = 0;
        isReset = true;
        isRoatingLeft = false;
        isRoatingRight = false;
        moveSFX = false;
        Ra = false; Rb = false; Rc = false;
        leftTic = 0; rightTic = 0;
        Dial.transform.eulerAngles = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Runs only if the dial is turning or DialReset was used; otherwise it plays a different
    /// sound. The dial and rings 0–4 return to zero over 8 s, and canLeave and canRotate come back
    /// only in the dial tween's callback. phaseKey is set to 1, and the setup chosen by
    /// PuzzleRoom2Maze1.puzzleChoice (1–4) runs again.
    /// </summary>
    public void ResetMaze()
    {
        if (isRoatingLeft || isRoatingRight || isReset)
        {
            canLeave = false;
            canRotate = false;
            comboEnter.Clear();
            totalTic = 0;
            AudioManager.Ins.PlaySound(2, 3, 1, true);
            moveSFX = false;
            Ra = false; Rb = false; Rc = false;
            isReset = false;
            isRoatingLeft = false;
            isRoatingRight = false;
            leftTic = 0; rightTic = 0;
            Dial.transform.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 8).SetEase(Ease.Linear).OnComplete(() =>
            {
                canRotate = true;
                AudioManager.Ins.PlaySound(1, 5, 1);
                AudioManager.Ins.StopSound(2, 3, 1);
                canLeave = true;
            });
            Rings[0].transform.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 8).SetEase(Ease.Linear);
            Rings[1].transform.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 8).SetEase(Ease.Linear);
            Rings[2].transform.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 8).SetEase(Ease.Linear);
            Rings[3].transform.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 8).SetEase(Ease.Linear);
            Rings[4].transform.DORotateQuaternion(Quaternion.Euler(0, 0, 0), 8).SetEase(Ease.Linear);

            PuzzleRoom2Maze1.Ins.phaseKey = 1;
            switch (PuzzleRoom2Maze1.Ins.puzzleChoice)
            {
                case 1:
                    PuzzleRoom2Maze1.Ins.PuzzleOne();
                    break;
                case 2:
                    PuzzleRoom2Maze1.Ins.PuzzleTwo();
                    break;
                case 3:
                    PuzzleRoom2Maze1.Ins.PuzzleThree();
                    break;
                case 4:
                    PuzzleRoom2Maze1.Ins.PuzzleFour();
                    break;
            }
        }
        else
        {
            AudioManager.Ins.PlaySound(0, 0, 0);
        }
    }

    /// <summary>
    /// Layer 2 is Unity's built-in Ignore Raycast layer; the controls are moved there and the room
    /// trigger is destroyed.
    /// </summary>
    void CleanUp()
    {
        Reset.layer = 2;
        ButtonLeft.layer = 2;
        ButtonRight.layer = 2;
        Ebutton.layer = 2;
        DoorControllerPuzzle.Ins.DoorLock = false;
        Destroy(roomTrigger);
        PlayerBehavior.Ins.inPuzzleRoom = false;
        Destroy(MasterController.Ins.Puzzle2SpinUp);
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so speed is in degrees per
    /// second: 80 by default.
    /// </summary>
    private void FixedUpdate()
    {
        // left
        if (isRoatingLeft)
        {
            Dial.transform.Rotate(Vector3.left, speed * Time.deltaTime);

            // Counting happens before re-arming in the same step, so each tick clears Ra–Rc and
            // needs a fresh A→B→C pass.
            if (Tic.bounds.Intersects(BaseCount.bounds) && !uptic)
            {
                uptic = true;
                Uptic(1);
                Ra = false; Rb = false; Rc = false;
            }
            if (uptic)
            {
                if (Tic.bounds.Intersects(RoundA.bounds) && !Rb && !Rc && !Ra)
                {
                    Ra = true;
                }
            }
            if (uptic)
            {
                if (Tic.bounds.Intersects(RoundB.bounds) && Ra && !Rc && !Rb)
                {
                    Rb = true;
                }
            }
            if (uptic)
            {
                if (Tic.bounds.Intersects(RoundC.bounds) && Ra && Rb && !Rc)
                {
                    Rc = true;
                }
            }
            if (Ra && Rb && Rc && uptic)
            {
                uptic = false;
            }
        }

        // right
        if (isRoatingRight)
        {
            Dial.transform.Rotate(Vector3.right, speed * Time.deltaTime);

            if (Tic.bounds.Intersects(BaseCount.bounds) && !uptic)
            {
                uptic = true;
                Uptic(2);
                Ra = false; Rb = false; Rc = false;
            }
            // Right rotation meets the zones in reverse, so arming goes C, then B, then A.
            if (uptic)
            {
                if (Tic.bounds.Intersects(RoundC.bounds) && !Ra && !Rb)
                {
                    Rc = true;
                }
            }
            if (uptic)
            {
                if (Tic.bounds.Intersects(RoundB.bounds) && Rc && !Ra)
                {
                    Rb = true;
                }
            }
            if (uptic)
            {
                if (Tic.bounds.Intersects(RoundA.bounds) && Rc && Rb)
                {
                    Ra = true;
                }
            }
            if (Ra && Rb && Rc && uptic)
            {
                uptic = false;
            }
        }

        // Checked every physics step, whether or not the dial is turning. Reaching the end saves
        // completion in DataManager, re-checks doors, plays a sound and runs CleanUp.
        if (Ball.bounds.Intersects(EndTrigger.bounds))
        {
            DataManager.Ins.PuzzleRoom2Complete = true;
            DataManager.Ins.AssignComp("Amada");
            DataManager.Ins.Amada = true;
            MasterController.Ins.DoorCheck();
            AudioManager.Ins.PlaySound(10, 8, 1);
            CleanUp();
        }
    }
}
