/*
 * Runs a five-wheel rotation lock: at start it picks one of four layouts, turns the wheels away
 * from their scene angles by that layout's offsets, and records the choice in DataManager. Input
 * arrives through WheelRotation, which turns the pressed wheel and its linked wheels in 30-degree
 * steps. Every frame, Update tests whether each wheel's tic collider overlaps its check collider,
 * and once all five do, it hands off to Puzzle4RoomMaster.Clean.
 */
using DG.Tweening;
using UnityEngine;

public class Puzzle4Controller : MonoBehaviour
{
    /// <summary>
    /// Set in Start so other scripts can reach this controller; a second instance's Start would
    /// replace it.
    /// </summary>
    public static Puzzle4Controller Ins;
    public Transform Wheel1;
    public Transform Wheel2;
    public Transform Wheel3;
    public Transform Wheel4;
    public Transform Wheel5;

    public Collider check1;
    public Collider check2;
    public Collider check3;
    public Collider check4;
    public Collider check5;

    /// <summary>
    /// Paired by number with check1 to check5; Update compares each pair's bounds.
    /// </summary>
    public Collider w1tic;
    public Collider w2tic;
    public Collider w3tic;
    public Collider w4tic;
    public Collider w5tic;

    int puzzleChoice;

    void Start()
    {
        Ins = this;
        // Integer Random.Range excludes the upper bound, so this yields 1 to 4, one value for each
        // case in SetPuzzle.
        puzzleChoice = Random.Range(1, 5);

        SetPuzzle(puzzleChoice);

        DataManager.Ins.puzzle4choice = puzzleChoice;
    }

    /// <summary>
    /// Adds offsets to the current Y angles rather than setting them, so the result depends on the
    /// wheels' authored rotation. Every offset is a multiple of 30, the step WheelRotation uses.
    /// For example, in case 1 Wheel1 starts at -60; two presses of part 2 turn it +30 twice and
    /// return it to its authored angle, while Wheel2 and Wheel4 each move +60.
    /// </summary>
    void SetPuzzle(int key)
    {
        switch (key)
        {
            case 1:
                Wheel1.localEulerAngles += new Vector3(0, -60, 0);
                Wheel2.localEulerAngles += new Vector3(0, 90, 0);
                Wheel3.localEulerAngles += new Vector3(0, 60, 0);
                Wheel4.localEulerAngles += new Vector3(0, -30, 0);
                Wheel5.localEulerAngles += new Vector3(0, 180, 0);
                break;
            case 2:
                Wheel1.localEulerAngles += new Vector3(0, 0, 0);
                Wheel2.localEulerAngles += new Vector3(0, -120, 0);
                Wheel3.localEulerAngles += new Vector3(0, -90, 0);
                Wheel4.localEulerAngles += new Vector3(0, -30, 0);
                Wheel5.localEulerAngles += new Vector3(0, 180, 0);
                break;
            case 3:
                Wheel1.localEulerAngles += new Vector3(0, 90, 0);
                Wheel2.localEulerAngles += new Vector3(0, 120, 0);
                Wheel3.localEulerAngles += new Vector3(0, -150, 0);
                Wheel4.localEulerAngles += new Vector3(0, 120, 0);
                Wheel5.localEulerAngles += new Vector3(0, -150, 0);
                break;
            case 4:
                Wheel1.localEulerAngles += new Vector3(0, 120, 0);
                Wheel2.localEulerAngles += new Vector3(0, -30, 0);
                Wheel3.localEulerAngles += new Vector3(0, -150, 0);
                Wheel4.localEulerAngles += new Vector3(0, 180, 0);
                Wheel5.localEulerAngles += new Vector3(0, 0, 0);
                break;
        }
    }

    /// <summary>
    /// The wheel named by part turns in 0.4 s and its linked wheels turn in 0.6 s, all by 30
    /// degrees on Y. SetRelative makes each tween add to the current angle, so repeated presses
    /// accumulate. Parts 1 and 4 turn by -30; parts 2, 3 and 5 turn by +30; any other value does
    /// nothing.
    /// </summary>
    public void WheelRotation(int part)
    {
        switch (part)
        {
            case 1:
                Wheel1.DOLocalRotate(new Vector3(0, -30, 0), 0.4f).SetRelative().SetEase(Ease.OutElastic);
                Wheel3.DOLocalRotate(new Vector3(0, -30, 0), 0.6f).SetRelative().SetEase(Ease.OutElastic);
                Wheel5.DOLocalRotate(new Vector3(0, -30, 0), 0.6f).SetRelative().SetEase(Ease.OutElastic);
                break;
            case 2:
                Wheel2.DOLocalRotate(new Vector3(0, 30, 0), 0.4f).SetRelative().SetEase(Ease.OutElastic);
                Wheel1.DOLocalRotate(new Vector3(0, 30, 0), 0.6f).SetRelative().SetEase(Ease.OutElastic);
                Wheel4.DOLocalRotate(new Vector3(0, 30, 0), 0.6f).SetRelative().SetEase(Ease.OutElastic);
                break;
            case 3:
                Wheel3.DOLocalRotate(new Vector3(0, 30, 0), 0.4f).SetRelative().SetEase(Ease.OutElastic);
                Wheel5.DOLocalRotate(new Vector3(0, 30, 0), 0.6f).SetRelative().SetEase(Ease.OutElastic);
                break;
            case 4:
                Wheel4.DOLocalRotate(new Vector3(0, -30, 0), 0.4f).SetRelative().SetEase(Ease.OutElastic);
                Wheel3.DOLocalRotate(new Vector3(0, -30, 0), 0.6f).SetRelative().SetEase(Ease.OutElastic);
                break;
            case 5:
                Wheel5.DOLocalRotate(new Vector3(0, 30, 0), 0.4f).SetRelative().SetEase(Ease.OutElastic);
                Wheel2.DOLocalRotate(new Vector3(0, 30, 0), 0.6f).SetRelative().SetEase(Ease.OutElastic);
                break;


        }
    }

    // Update is called once per frame
    void Update()
    {
        // Bounds are world axis-aligned boxes, so this tests box overlap rather than exact shape
        // contact. The test runs every frame, including while tweens are still moving, and keeps
        // calling Clean until this component is disabled, which Clean itself does.
        if (w1tic.bounds.Intersects(check1.bounds))
        {
           if(w2tic.bounds.Intersects(check2.bounds))
            {
                if (w3tic.bounds.Intersects(check3.bounds))
                {
                    if (w4tic.bounds.Intersects(check4.bounds))
                    {
                        if (w5tic.bounds.Intersects(check5.bounds))
                        {
                            Puzzle4RoomMaster.Ins.Clean();
                        }
                    }
                }
            }
           
        }
    }
}
