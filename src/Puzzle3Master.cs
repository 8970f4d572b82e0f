/*
 * Runs a sliding-and-tilting block puzzle on a spinning core. Start picks one of four layouts at
 * random, records the pick in DataManager and instantiates it under PuzzleCore, collecting every
 * block named "Taker" from the core and the new layout into Takers. MovePiece receives a piece and
 * a key from outside, tests the piece's detector children against Takers and the stop colliders,
 * and tweens the piece only when nothing is in the way. Reaching endPoint while moving right
 * starts one final slide, stops the core through RotateCore and then calls
 * PuzzleRoom3Controller.Cleanup on the same GameObject. Update keeps the core spinning while
 * _rotateCore is set.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Puzzle3Master : MonoBehaviour
{
    #region ALL VARS

    /// <summary>
    /// Start sets this to the instance that started most recently.
    /// </summary>
    public static Puzzle3Master Ins;

    
    public GameObject puzzleRoom3Trigger;
    /// <summary>
    /// Update reads this every frame, and RotateCore sets it together with the core sounds.
    /// </summary>
    public bool _rotateCore;
    public GameObject PuzzleCore;

    // The four different puzzles for the third puzzle in level two
    public GameObject puzzleOne;
    public GameObject puzzleTwo;
    public GameObject puzzleThree;
    public GameObject puzzleFour;

    // colliders that will prevent the puzzle pieces from falling off
    public GameObject upStop;
    public GameObject DownStop;

    // the collider that starts the cleanup for this puzzle
    public GameObject endPoint;


    //Sounds
    public AudioSource[] core;

    public AudioClip[] puzzleSounds;

    /// <summary>
    /// Holds the chosen layout, from 1 to 4, and is also stored in DataManager.
    /// </summary>
    public int puzzleChoice;
    /// <summary>
    /// Although this is a field, it only carries the result of the current MovePiece call.
    /// </summary>
    private bool cantMove;
    /// <summary>
    /// MovePiece sets this once and never resets it, so the end slide runs at most once per
    /// instance.
    /// </summary>
    private bool finalMove;
    /// <summary>
    /// Core spin speed in degrees per second, used by Update.
    /// </summary>
    private float speed = 20f;
    /// <summary>
    /// Duration in seconds of each ordinary step or tilt tween.
    /// </summary>
    public float partSpeed = 1f;
    
    /// <summary>
    /// Blocks that stop a piece from moving. SpawnPuzzle fills this list and nothing here clears
    /// it, so every Taker found keeps blocking.
    /// </summary>
    public List<GameObject> Takers;

    // starting collider checks on the core
    public GameObject[] rightDetect;
    public GameObject[] leftDetect;

    #endregion
    private void Start()
    {
        Ins = this;

        // the puzzle phases are chosen at random
        puzzleChoice = Random.Range(1, 5);
        DataManager.Ins.puzzle3choice = puzzleChoice;
        // Takers is only filled here, so a MovePiece call before Start would test against an
        // incomplete list.
        SpawnPuzzle(puzzleChoice);
    }

    //this function handles audio for the core itself
    //depending on the check, the play/pauses and switches for the rotation and rotation stop
    // I do use two different streams for core audio layering
    public void RotateCore(bool coreMove)
    {
        // When false, this stops the second source and plays clip 2 on the first. When true, it
        // plays clip 0 on the first and starts the second with whatever clip that source already
        // holds. It needs at least two sources in core and three clips in puzzleSounds.
        if (!coreMove)
        {
            _rotateCore = false;
            core[1].Stop();
            core[0].clip = puzzleSounds[2];
            core[0].Play();
        }

        if (coreMove)
        {
            _rotateCore = true;
            core[0].clip = puzzleSounds[0];
            core[0].Play();
            core[1].Play();
        }

    }

    // This function spawns one of the four puzzles and then adds the taker/solution block for tracking purposes
    private void SpawnPuzzle(int PC)
    {
        //this block is always there
        foreach (Transform layer in PuzzleCore.transform)
        {
            // Only grandchildren of the core are checked by name. This scan runs before the layout
            // is added, because once the layout is parented to the core its blocks sit one level
            // deeper, so the layout gets its own scan below.
            foreach (Transform block in layer)
            {
                if (block.gameObject.name =="Taker")
                {
                    Takers.Add(block.gameObject);
                }
            }
        }

        // the actual spawning of the chose puzzle takes place here
        switch (PC) {
            // A PC outside 1 to 4 matches no case, which leaves only the core's own Takers.
            case 1:
                var type1 = Instantiate(puzzleOne);
                // Parenting first makes the layout turn with the core in Update. Its world
                // position is then snapped onto the core's position.
                type1.transform.parent = PuzzleCore.transform;

                type1.transform.position = PuzzleCore.transform.position;
                
                // Runs the same two-level name scan as above, this time on the new layout.
                foreach (Transform layer in type1.transform)
                {
                    foreach (Transform block in layer)
                    {
                        if (block.gameObject.name == "Taker")
                        {
                            Takers.Add(block.gameObject);
                        }
                    }
                }
                break;
            case 2:
                var type2 = Instantiate(puzzleTwo);
                type2.transform.parent = PuzzleCore.transform;

                type2.transform.position = PuzzleCore.transform.position;
                
                foreach (Transform layer in type2.transform)
                {
                    foreach (Transform block in layer)
                    {
                        if (block.gameObject.name == "Taker")
                        {
                            Takers.Add(block.gameObject);
                        }
                    }
                }
                break;
            case 3:
                var type3 = Instantiate(puzzleThree);
                type3.transform.parent = PuzzleCore.transform;

                type3.transform.position = PuzzleCore.transform.position;
                
                foreach (Transform layer in type3.transform)
                {
                    foreach (Transform block in layer)
                    {
                        if (block.gameObject.name == "Taker")
                        {
                            Takers.Add(block.gameObject);
                        }
                    }
                }
                break;
            case 4:
                var type4 = Instantiate(puzzleFour);
                type4.transform.parent = PuzzleCore.transform;

                type4.transform.position = PuzzleCore.transform.position;
                
                foreach (Transform layer in type4.transform)
                {
                    foreach (Transform block in layer)
                    {
                        if (block.gameObject.name == "Taker")
                        {
                            Takers.Add(block.gameObject);
                        }
                    }
                }
                break;
                
        }
    }

    //this function handles key checks for and wall collision checks in only on phase(2) all the movement goes from left to right
    public void MovePiece(Transform Mover, int Key)
    {
        // Keys 1 and 2 slide the piece 2 units along local X, and keys 3 and 4 tilt it 60 degrees
        // around local X. Any other key does nothing. Each branch tests only the detector child
        // named for its direction, so a piece without that child is never blocked.
        switch(Key)
        {
            case 1:
                // Resetting here stops a blocked earlier call from blocking this one.
                cantMove = false;
                foreach (Transform pos in Mover.transform)
                {
                    if (pos.name == "LeftDetect")
                    {
                        for (int i = 0; i < Takers.Count; i++)
                        {
                            // Bounds are world-space axis-aligned boxes, so a tilted detector or
                            // Taker is tested with a box that can be larger than its shape.
                            if (pos.GetComponent<Collider>().bounds.Intersects(Takers[i].GetComponent<Collider>().bounds))
                            {
                                cantMove = true;
                            }

                        }
                    }
                    
                }

                if (!cantMove)
                {
                    // SetRelative offsets from the current local X, so a piece at x = 4 ends at x
                    // = 2. The move sound plays along with the tween.
                    Mover.DOLocalMoveX(-2, partSpeed).SetRelative().SetEase(Ease.InOutQuad);
                    AudioManager.Ins.PlaySound(0, 16, 0, false);
                }
                break;
            case 2:
                cantMove = false;
                foreach (Transform pos in Mover.transform)
                {
                    if (pos.name == "RightDetect")
                    {
                        for (int i = 0; i < Takers.Count; i++)
                        {
                            if (pos.GetComponent<Collider>().bounds.Intersects(Takers[i].GetComponent<Collider>().bounds))
                            {
                                cantMove = true;
                            }

                            // This test sits inside the Takers loop, so it repeats once per Taker.
                            // finalMove makes only the first hit start the end slide.
                            if (pos.GetComponent<Collider>().bounds.Intersects(endPoint.GetComponent<Collider>().bounds) && !finalMove)
                            {
                                finalMove = true;

                                AudioManager.Ins.PlaySound(0, 16, 0, false);

                                RotateCore(false);

                                // The end slide moves 4 units over 2 seconds, and Cleanup runs
                                // only when it completes. The PuzzleRoom3Controller has to be on
                                // this same GameObject.
                                Mover.DOLocalMoveX(4, 2).SetRelative().SetEase(Ease.InOutQuad).OnComplete(() => 
                                {
                                    GetComponent<PuzzleRoom3Controller>().Cleanup();
                                });
                            }

                        }
                    }

                }

                // finalMove also bars the normal 2-unit step, so key 2 moves nothing once the end
                // slide has started.
                if (!cantMove && !finalMove)
                {
                    Mover.DOLocalMoveX(2, partSpeed).SetRelative().SetEase(Ease.InOutQuad);
                    AudioManager.Ins.PlaySound(0, 16, 0, false);
                }

                break;
            case 3:
                cantMove = false;
                foreach (Transform pos in Mover.transform)
                {
                    if (pos.name == "UpDetect")
                    {
                        for (int i = 0; i < Takers.Count; i++)
                        {
                            if (pos.GetComponent<Collider>().bounds.Intersects(Takers[i].GetComponent<Collider>().bounds))
                            {
                                cantMove = true;
                            }

                            // Touching upStop blocks the tilt exactly as a Taker does.
                            if (pos.GetComponent<Collider>().bounds.Intersects(upStop.GetComponent<Collider>().bounds))
                            {
                                cantMove = true;
                            }
                        }
                    }

                }

                if (!cantMove)
                {
                    // LocalAxisAdd adds the angle around the piece's own X axis, for example from
                    // 60 to 120 degrees, instead of tweening to an absolute rotation.
                    Mover.DOLocalRotate(new Vector3(60, 0, 0), partSpeed, RotateMode.LocalAxisAdd).SetRelative().SetEase(Ease.InOutQuad);
                    AudioManager.Ins.PlaySound(0, 16, 0, false);
                }
                break;
            case 4:
                cantMove = false;
                foreach (Transform pos in Mover.transform)
                {
                    if (pos.name == "DownDetect")
                    {
                        for (int i = 0; i < Takers.Count; i++)
                        {
                            if (pos.GetComponent<Collider>().bounds.Intersects(Takers[i].GetComponent<Collider>().bounds))
                            {
                                cantMove = true;
                            }

                            if (pos.GetComponent<Collider>().bounds.Intersects(DownStop.GetComponent<Collider>().bounds))
                            {
                                cantMove = true;
                            }
                        }
                    }

                }

                if (!cantMove)
                {
                    // This mirrors key 3, using DownDetect and DownStop and tilting back by 60
                    // degrees.
                    Mover.DOLocalRotate(new Vector3(-60, 0, 0), partSpeed, RotateMode.LocalAxisAdd).SetRelative().SetEase(Ease.InOutQuad);
                    AudioManager.Ins.PlaySound(0, 16, 0, false);
                }
                break;
        }
    }

    void Update()
    {
        if (_rotateCore)
        {
            // Rotate works in the core's own space by default. At 20 degrees per second, a 0.02 s
            // frame turns the core 0.4 degrees.
            PuzzleCore.transform.Rotate(Vector3.left, speed * Time.deltaTime);
        }
    }
        
}
