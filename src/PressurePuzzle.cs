/*
 * Runs a two-stage lever puzzle. Four valves must be turned first; then three switches must be
 * pulled in a cycling order, each a set number of times, to open a door. Start picks at random
 * which switch goes first and how many pulls each switch needs (1 to 3), and SwitchStart turns
 * that choice into lock flags. ValveCheck during play, and LoadValveData when restoring, light the
 * notice green and enable the switches once the valves are done. SwitchRotate then advances the
 * locks and turns the wheel at each stage, calling Solved at the end or PuzzleReset on a wrong
 * pull. The code enables switches by moving them to layer 8 and disables them by moving them to
 * layer 0.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PressurePuzzle : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Start so other scripts can call into this instance; if several
    /// instances exist, the last one to start overwrites it.
    /// </summary>
    public static PressurePuzzle Ins;
    public GameObject switch1, switch2, switch3;
    public GameObject valve1, valve2, valve3, valve4;
    public Light noticeLight;
    public Material noticeMat, wheelLED;
    public GameObject Door, Wheel;

    /// <summary>
    /// Each switch's target pull count (1 to 3, set in Start) and the pulls counted so far while
    /// that switch was the unlocked one.
    /// </summary>
    private int switch1Val, switch2Val, switch3Val, switch1Count, switch2Count, switch3Count;
    /// <summary>
    /// A true lock means pulling that switch is a mistake and starts PuzzleReset; SwitchStart and
    /// each completed stage leave exactly one lock false. The sNFlip flags track each lever's up or
    /// down position for Flip.
    /// </summary>
    private bool lock1, lock2, lock3, s1Flip, s2Flip, s3Flip;
    /// <summary>
    /// Which switch goes first, 1 to 3. The order then cycles 1→2→3→1 starting from it.
    /// </summary>
    private int puzzleChoice;

    private void Start()
    {
        Ins = this;
        // Random.Range with int arguments excludes the upper bound, so this and the three targets
        // below each come out as 1, 2 or 3.
        puzzleChoice = Random.Range(1, 4);
        print(puzzleChoice);
        switch1Val = Random.Range(1, 4);
        switch2Val = Random.Range(1, 4);
        switch3Val = Random.Range(1, 4);
        print(switch1Val + " - " + switch2Val + " - " + switch3Val);
        noticeMat.EnableKeyword("_EMISSION");
        noticeMat.SetColor("_EmissionColor", new Color(1.1486f, 0, 0.0103f));
        wheelLED.EnableKeyword("_EMISSION");
        wheelLED.SetColor("_EmissionColor", new Color(1.4528f, 0.9841f, 0.3083f));
        noticeLight.color = new Color(1, 0, 0);
        // Starting lever positions, with switch2 beginning up. PuzzleReset flips the levers back
        // to exactly these values.
        s1Flip = false;
        s2Flip = true;
        s3Flip = false;
    }

    /// <summary>
    /// Unlocks only the switch named by puzzleChoice and locks the other two; any value outside 1–3
    /// would leave the locks unchanged.
    /// </summary>
    void SwitchStart()
    {
        switch (puzzleChoice)
        {
            case 1:
                lock1 = false;
                lock2 = true;
                lock3 = true;
                break;
            case 2:
                lock1 = true;
                lock2 = false;
                lock3 = true;
                break;
            case 3:
                lock1 = true;
                lock2 = true;
                lock3 = false;
                break;
        }
    }

    /// <summary>
    /// Replays saved progress. Keys 1–4 put a valve into its turned, non-interactive state without
    /// writing to DataManager. Key 5 restores the all-valves-done state that ValveCheck reaches
    /// during play.
    /// </summary>
    public void LoadValveData(int key)
    {
        switch (key)
        {
            case 1:
                valve1.layer = 0;
                valve1.GetComponentInParent<Animator>().Play("Turn");
                break;
            case 2:
                valve2.layer = 0;
                valve2.GetComponentInParent<Animator>().Play("Turn");
                break;
            case 3:
                valve3.layer = 0;
                valve3.GetComponentInParent<Animator>().Play("Turn");
                break;
            case 4:
                valve4.layer = 0;
                valve4.GetComponentInParent<Animator>().Play("Turn");
                break;
            case 5:
                noticeMat.EnableKeyword("_EMISSION");
                noticeMat.SetColor("_EmissionColor", new Color(0f, .9693f, .0203f));
                switch1.layer = 8;
                switch2.layer = 8;
                switch3.layer = 8;
                noticeLight.color = new Color(0, 1, 0);
                SwitchStart();
                break;
        }
    }

    /// <summary>
    /// Handles a live valve turn: it records the turn in DataManager, then re-tests all four saved
    /// flags. The switches therefore unlock on whichever valve is turned last, in any order.
    /// </summary>
    public void ValveCheck(int vKey)
    {
        if (vKey == 1)
        {
            DataManager.Ins.valve1Turn = true;
            valve1.layer = 0;
            valve1.GetComponentInParent<Animator>().Play("Turn");
        }
        if (vKey == 2)
        {
            DataManager.Ins.valve2Turn = true;
            valve2.layer = 0;
            valve2.GetComponentInParent<Animator>().Play("Turn");
        }
        if (vKey == 3)
        {
            DataManager.Ins.valve3Turn = true;
            valve3.layer = 0;
            valve3.GetComponentInParent<Animator>().Play("Turn");
        }
        if (vKey == 4)
        {
            DataManager.Ins.valve4Turn = true;
            valve4.layer = 0;
            valve4.GetComponentInParent<Animator>().Play("Turn");
        }
        if (DataManager.Ins.valve1Turn && DataManager.Ins.valve2Turn && DataManager.Ins.valve3Turn && DataManager.Ins.valve4Turn)
        {
            noticeMat.EnableKeyword("_EMISSION");
            noticeMat.SetColor("_EmissionColor", new Color(0f, .9693f, .0203f));
            switch1.layer = 8;
            switch2.layer = 8;
            switch3.layer = 8;
            noticeLight.color = new Color(0, 1, 0);
            SwitchStart();
        }
    }

    /// <summary>
    /// Moves a lever 7.5 units up (flip true) or down (false) along local Y, relative to where it
    /// is now, so two calls with the same value move it twice. Callers toggle the flag before
    /// calling to keep flag and position matched. The lever stays on layer 0 during the 0.2 s tween
    /// and returns to 8 when the tween ends.
    /// </summary>
    void Flip(bool flip, GameObject lever)
    {
        print(lever.name);
        if (flip)
        {
            lever.layer = 0;
            lever.transform.DOLocalMove(new Vector3(0, 7.5f, 0), .2f).SetRelative().SetEase(Ease.OutBounce).OnComplete(() => lever.layer = 8);
            AudioManager.Ins.PlaySound(4, 7, 7);
        }
        else if (!flip)
        {
            lever.layer = 0;
            lever.transform.DOLocalMove(new Vector3(0, -7.5f, 0), .2f).SetRelative().SetEase(Ease.OutBounce).OnComplete(() => lever.layer = 8);
            AudioManager.Ins.PlaySound(4, 8, 7);
        }
    }

    /// <summary>
    /// Key 1 turns the wheel -60° about X and key 3 turns it +60°, both relative to its current
    /// angle, over 3 s. Key 2 aims the wheel at the world origin, constrained to X, over 2 s;
    /// PuzzleReset uses it to undo the stage turns.
    /// </summary>
    void RotateWheel(int key)
    {
        if (key == 1)
        {
            Wheel.transform.DOLocalRotate(new Vector3(-60, 0, 0), 3f, RotateMode.Fast).SetRelative().SetEase(Ease.OutBounce);
            AudioManager.Ins.PlaySound(4, 9, 7);
        }
        else if (key == 2)
        {
            Wheel.transform.DOLookAt(new Vector3(0, 0, 0), 2, AxisConstraint.X).SetEase(Ease.OutBounce);
            AudioManager.Ins.PlaySound(4, 1, 1);
        }
        else if (key == 3)
        {
            Wheel.transform.DOLocalRotate(new Vector3(60, 0, 0), 3f, RotateMode.Fast).SetRelative().SetEase(Ease.OutBounce);
            AudioManager.Ins.PlaySound(4, 9, 7);
        }
    }

    /// <summary>
    /// Handles a pull on switch key (1–3). The order cycles from puzzleChoice: choice 1 is 1→2→3,
    /// choice 2 is 2→3→1, choice 3 is 3→1→2. Each pull toggles and animates the lever first, so
    /// even a wrong pull moves before the reset begins. A pull on the unlocked switch counts up;
    /// reaching its target locks it, unlocks the next switch and turns the wheel -60°. Pulling any
    /// locked switch, including one already finished, starts PuzzleReset.
    /// </summary>
    public void SwitchRotate(int key)
    {
        if (puzzleChoice == 1)
        {
            switch (key)
            {
                case 1:
                    s1Flip = !s1Flip;
                    Flip(s1Flip, switch1);
                    if (!lock1)
                    {
                        switch1Count++;
                        // An equality test is enough here because the switch locks on the very
                        // pull that reaches its target, so a non-final count never skips past it.
                        if (switch1Count == switch1Val)
                        {
                            lock1 = true;
                            lock2 = false;
                            lock3 = true;
                            RotateWheel(1);
                        }
                    }
                    else if (lock1)
                    {
                        // The coroutine is started by its name as a string, so renaming
                        // PuzzleReset breaks this call without any compile error.
                        StartCoroutine("PuzzleReset");
                    }
                    break;

                case 2:
                    s2Flip = !s2Flip;
                    Flip(s2Flip, switch2);
                    if (!lock2)
                    {
                        switch2Count++;
                        if (switch2Count == switch2Val)
                        {
                            lock1 = true;
                            lock2 = true;
                            lock3 = false;
                            RotateWheel(1);
                        }
                    }
                    else if (lock2)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;

                case 3:
                    s3Flip = !s3Flip;
                    Flip(s3Flip, switch3);

                    if (!lock3)
                    {
                        switch3Count++;
                        if (switch3Count == switch3Val)
                        {
                            // The last switch in the order turns the wheel the other way and calls
                            // Solved instead of moving the locks; Solved puts the switches on
                            // layer 0.
                            RotateWheel(3);
                            Solved();
                        }
                    }
                    else if (lock3)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;
            }
        }
        // Example with choice 2 and targets 1, 3, 2 for switches 1, 2, 3: pull switch2 three
        // times, then switch3 twice, then switch1 once to solve. Pulling switch1 or switch3 first
        // starts a reset.
        if (puzzleChoice == 2)
        {
            switch (key)
            {
                case 1:
                    s1Flip = !s1Flip;
                    Flip(s1Flip, switch1);
                    if (!lock1)
                    {
                        switch1Count++;
                        if (switch1Count == switch1Val)
                        {
                            RotateWheel(3);
                            Solved();
                        }
                    }
                    else if (lock1)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;

                case 2:
                    s2Flip = !s2Flip;
                    Flip(s2Flip, switch2);
                    if (!lock2)
                    {
                        switch2Count++;
                        if (switch2Count == switch2Val)
                        {
                            lock2 = true;
                            lock3 = false;
                            lock1 = true;
                            RotateWheel(1);
                        }
                    }
                    else if (lock2)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;

                case 3:
                    s3Flip = !s3Flip;
                    Flip(s3Flip, switch3);

                    if (!lock3)
                    {
                        switch3Count++;
                        if (switch3Count == switch3Val)
                        {
                            lock3 = true;
                            lock1 = false;
                            lock2 = true;
                            RotateWheel(1);
                        }
                    }
                    else if (lock3)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;
            }
        }
        if (puzzleChoice == 3)
        {
            switch (key)
            {
                case 1:
                    s1Flip = !s1Flip;
                    Flip(s1Flip, switch1);
                    if (!lock1)
                    {
                        switch1Count++;
                        if (switch1Count == switch1Val)
                        {
                            lock1 = true;
                            lock2 = false;
                            lock3 = true;
                            RotateWheel(1);

                        }
                    }
                    else if (lock1)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;

                case 2:
                    s2Flip = !s2Flip;
                    Flip(s2Flip, switch2);
                    if (!lock2)
                    {
                        switch2Count++;
                        if (switch2Count == switch2Val)
                        {
                            RotateWheel(3);
                            Solved();
                        }
                    }
                    else if (lock2)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;

                case 3:
                    s3Flip = !s3Flip;
                    Flip(s3Flip, switch3);

                    if (!lock3)
                    {
                        switch3Count++;
                        if (switch3Count == switch3Val)
                        {
                            lock3 = true;
                            lock1 = false;
                            lock2 = true;
                            RotateWheel(1);
                        }
                    }
                    else if (lock3)
                    {
                        StartCoroutine("PuzzleReset");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Disables every switch, waits 1 s, clears all counts and restores the starting lock from the
    /// same puzzleChoice. The targets are not re-rolled, so the solution stays the same. It then
    /// re-aims the wheel, flips home only the levers that are out of place, and re-enables the
    /// switches after another second.
    /// </summary>
    IEnumerator PuzzleReset()
    {
        switch1.layer = 0;
        switch2.layer = 0;
        switch3.layer = 0;
        yield return new WaitForSeconds(1);
        switch1Count = 0;
        switch2Count = 0;
        switch3Count = 0;
        SwitchStart();
        RotateWheel(2);
        // Only a lever whose flag differs from its Start value is toggled, because Flip moves
        // relative to the current position and would push a lever that is already home even
        // further.
        if (s1Flip)
        {
            s1Flip = false;
            Flip(s1Flip, switch1);
        }
        if (!s2Flip)
        {
            s2Flip = true;
            Flip(s2Flip, switch2);
        }
        if (s3Flip)
        {
            s3Flip = false;
            Flip(s3Flip, switch3);
        }
        yield return new WaitForSeconds(1);
        switch1.layer = 8;
        switch2.layer = 8;
        switch3.layer = 8;
    }

    /// <summary>
    /// Applies the solved door and LED state when restoring a save; unlike Solved, it plays no
    /// sound and does not set pressureSolved.
    /// </summary>
    public void LoadData()
    {
        switch1.layer = 0;
        switch2.layer = 0;
        switch3.layer = 0;
        wheelLED.EnableKeyword("_EMISSION");
        wheelLED.SetColor("_EmissionColor", new Color(0f, .9693f, .0203f));
        Door.GetComponentInParent<Animator>().Play("Open");
    }

    /// <summary>
    /// Runs when the last stage is reached: disables the switches, turns the wheel LED green, opens
    /// the door, plays a sound and records pressureSolved in DataManager.
    /// </summary>
    void Solved()
    {
        switch1.layer = 0;
        switch2.layer = 0;
        switch3.layer = 0;
        wheelLED.EnableKeyword("_EMISSION");
        wheelLED.SetColor("_EmissionColor", new Color(0f, .9693f, .0203f));
        Door.GetComponentInParent<Animator>().Play("Open");
        AudioManager.Ins.PlaySound(4, 16, 7);
        DataManager.Ins.pressureSolved = true;
    }
}
