/*
 * Runs a block-arrangement puzzle. Start picks one of four layouts at random, publishes the choice
 * to DataManager, and spawns eight block prefabs onto holder slots in that layout's order. Player
 * clicks reach Interact, which slides a block horizontally toward CanBeMovedTo only when its
 * PuzzleOneBlockInfo allows it, and otherwise plays a refusal sound. Every frame Complete checks
 * the eight Holder flags, which this class reads but never sets. Once all are true, it records the
 * room as finished once, unlocks the door, removes the room trigger and strips the blocks of
 * physics and interactivity.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PuzzleOneManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, which Unity runs before any Start, so other scripts can use
    /// PuzzleOneManager.Ins from their own Start onward.
    /// </summary>
    public static PuzzleOneManager Ins;

    /// <summary>
    /// Needs at least eight entries, because SpawnBlocks uses indices 0 to 7 as the spawn slots.
    /// </summary>
    public Transform[] BlockHolder;
    /// <summary>
    /// Needs at least eight prefabs; every layout spawns all of Blocks[0] to Blocks[7] and changes
    /// only which holder each one lands on.
    /// </summary>
    public GameObject[] Blocks;

    int blockStepper;

    /// <summary>
    /// Only the x and z of this transform are used as the slide target; a moved block keeps its own
    /// height.
    /// </summary>
    public Transform CanBeMovedTo;

    /// <summary>
    /// Always 0 to 3 after Start, one value per layout branch in SpawnBlocks.
    /// </summary>
    public int chosenPuzzle;

    public GameObject Mover;

    /// <summary>
    /// Complete needs all eight of these to be true before the puzzle counts as solved.
    /// </summary>
    public bool Holder0, Holder1, Holder2, Holder3, Holder4, Holder5, Holder6, Holder7;

    /// <summary>
    /// Cleanup disables these objects; SpawnBlocks does not add the blocks it creates to this list.
    /// </summary>
    public List<GameObject> BlockIns;

    /// <summary>
    /// Destroyed when the puzzle is completed.
    /// </summary>
    public GameObject roomTrigger;




    private void Awake()
    {
        Ins = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The int overload of Random.Range excludes its upper bound, so this yields 0, 1, 2 or 3,
        // matching the four layouts.
        chosenPuzzle = Random.Range(0, 4);
        DataManager.Ins.puzzle1choice = chosenPuzzle;
        // Must come after chosenPuzzle is set, since SpawnBlocks branches on it; any other value
        // would spawn nothing.
        SpawnBlocks();
    }


    /// <summary>
    /// Each branch is a permutation: Blocks[i] goes to a different holder per layout, with identity
    /// rotation, so holder rotations are ignored. Layout 0 reverses the order, putting Blocks[0] at
    /// holder 7 and Blocks[7] at holder 0. The spawned objects are not kept in any field.
    /// </summary>
    void SpawnBlocks()
    {
        if (chosenPuzzle == 0)
        {
            GameObject go1;
            // Building a new Vector3 from the x, y and z of the position gives the same point as
            // passing the position directly.
            go1 = Instantiate(Blocks[0], new Vector3(BlockHolder[7].position.x, BlockHolder[7].position.y, BlockHolder[7].position.z), Quaternion.identity);
            // With no parent given to Instantiate, localScale equals world scale, so every block
            // ends up at 0.0096 on every axis whatever the prefab's scale.
            go1.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go2;
            go2 = Instantiate(Blocks[1], new Vector3(BlockHolder[6].position.x, BlockHolder[6].position.y, BlockHolder[6].position.z), Quaternion.identity);
            go2.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go3;
            go3 = Instantiate(Blocks[2], new Vector3(BlockHolder[5].position.x, BlockHolder[5].position.y, BlockHolder[5].position.z), Quaternion.identity);
            go3.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go4;
            go4 = Instantiate(Blocks[3], new Vector3(BlockHolder[4].position.x, BlockHolder[4].position.y, BlockHolder[4].position.z), Quaternion.identity);
            go4.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go5;
            go5 = Instantiate(Blocks[4], new Vector3(BlockHolder[3].position.x, BlockHolder[3].position.y, BlockHolder[3].position.z), Quaternion.identity);
            go5.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go6;
            go6 = Instantiate(Blocks[5], new Vector3(BlockHolder[2].position.x, BlockHolder[2].position.y, BlockHolder[2].position.z), Quaternion.identity);
            go6.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go7;
            go7 = Instantiate(Blocks[6], new Vector3(BlockHolder[1].position.x, BlockHolder[1].position.y, BlockHolder[1].position.z), Quaternion.identity);
            go7.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go8;
            go8 = Instantiate(Blocks[7], new Vector3(BlockHolder[0].position.x, BlockHolder[0].position.y, BlockHolder[0].position.z), Quaternion.identity);
            go8.transform.localScale = new Vector3(.0096f, .0096f, .0096f);
        }

        // Layout 1 puts Blocks[0] to Blocks[7] at holders 4, 3, 6, 7, 5, 2, 0 and 1.
        if (chosenPuzzle == 1)
        {
            GameObject go1;
            go1 = Instantiate(Blocks[0], new Vector3(BlockHolder[4].position.x, BlockHolder[4].position.y, BlockHolder[4].position.z), Quaternion.identity);
            go1.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go2;
            go2 = Instantiate(Blocks[1], new Vector3(BlockHolder[3].position.x, BlockHolder[3].position.y, BlockHolder[3].position.z), Quaternion.identity);
            go2.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go3;
            go3 = Instantiate(Blocks[2], new Vector3(BlockHolder[6].position.x, BlockHolder[6].position.y, BlockHolder[6].position.z), Quaternion.identity);
            go3.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go4;
            go4 = Instantiate(Blocks[3], new Vector3(BlockHolder[7].position.x, BlockHolder[7].position.y, BlockHolder[7].position.z), Quaternion.identity);
            go4.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go5;
            go5 = Instantiate(Blocks[4], new Vector3(BlockHolder[5].position.x, BlockHolder[5].position.y, BlockHolder[5].position.z), Quaternion.identity);
            go5.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go6;
            go6 = Instantiate(Blocks[5], new Vector3(BlockHolder[2].position.x, BlockHolder[2].position.y, BlockHolder[2].position.z), Quaternion.identity);
            go6.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go7;
            go7 = Instantiate(Blocks[6], new Vector3(BlockHolder[0].position.x, BlockHolder[0].position.y, BlockHolder[0].position.z), Quaternion.identity);
            go7.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go8;
            go8 = Instantiate(Blocks[7], new Vector3(BlockHolder[1].position.x, BlockHolder[1].position.y, BlockHolder[1].position.z), Quaternion.identity);
            go8.transform.localScale = new Vector3(.0096f, .0096f, .0096f);
        }

        // Layout 2 puts Blocks[0] to Blocks[7] at holders 7, 4, 6, 1, 5, 2, 3 and 0.
        if (chosenPuzzle == 2)
        {
            GameObject go1;
            go1 = Instantiate(Blocks[0], new Vector3(BlockHolder[7].position.x, BlockHolder[7].position.y, BlockHolder[7].position.z), Quaternion.identity);
            go1.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go2;
            go2 = Instantiate(Blocks[1], new Vector3(BlockHolder[4].position.x, BlockHolder[4].position.y, BlockHolder[4].position.z), Quaternion.identity);
            go2.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go3;
            go3 = Instantiate(Blocks[2], new Vector3(BlockHolder[6].position.x, BlockHolder[6].position.y, BlockHolder[6].position.z), Quaternion.identity);
            go3.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go4;
            go4 = Instantiate(Blocks[3], new Vector3(BlockHolder[1].position.x, BlockHolder[1].position.y, BlockHolder[1].position.z), Quaternion.identity);
            go4.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go5;
            go5 = Instantiate(Blocks[4], new Vector3(BlockHolder[5].position.x, BlockHolder[5].position.y, BlockHolder[5].position.z), Quaternion.identity);
            go5.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go6;
            go6 = Instantiate(Blocks[5], new Vector3(BlockHolder[2].position.x, BlockHolder[2].position.y, BlockHolder[2].position.z), Quaternion.identity);
            go6.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go7;
            go7 = Instantiate(Blocks[6], new Vector3(BlockHolder[3].position.x, BlockHolder[3].position.y, BlockHolder[3].position.z), Quaternion.identity);
            go7.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go8;
            go8 = Instantiate(Blocks[7], new Vector3(BlockHolder[0].position.x, BlockHolder[0].position.y, BlockHolder[0].position.z), Quaternion.identity);
            go8.transform.localScale = new Vector3(.0096f, .0096f, .0096f);
        }

        // Layout 3 puts Blocks[0] to Blocks[7] at holders 7, 4, 5, 1, 6, 2, 0 and 3.
        if (chosenPuzzle == 3)
        {
            GameObject go1;
            go1 = Instantiate(Blocks[0], new Vector3(BlockHolder[7].position.x, BlockHolder[7].position.y, BlockHolder[7].position.z), Quaternion.identity);
            go1.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go2;
            go2 = Instantiate(Blocks[1], new Vector3(BlockHolder[4].position.x, BlockHolder[4].position.y, BlockHolder[4].position.z), Quaternion.identity);
            go2.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go3;
            go3 = Instantiate(Blocks[2], new Vector3(BlockHolder[5].position.x, BlockHolder[5].position.y, BlockHolder[5].position.z), Quaternion.identity);
            go3.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go4;
            go4 = Instantiate(Blocks[3], new Vector3(BlockHolder[1].position.x, BlockHolder[1].position.y, BlockHolder[1].position.z), Quaternion.identity);
            go4.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go5;
            go5 = Instantiate(Blocks[4], new Vector3(BlockHolder[6].position.x, BlockHolder[6].position.y, BlockHolder[6].position.z), Quaternion.identity);
            go5.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go6;
            go6 = Instantiate(Blocks[5], new Vector3(BlockHolder[2].position.x, BlockHolder[2].position.y, BlockHolder[2].position.z), Quaternion.identity);
            go6.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go7;
            go7 = Instantiate(Blocks[6], new Vector3(BlockHolder[0].position.x, BlockHolder[0].position.y, BlockHolder[0].position.z), Quaternion.identity);
            go7.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

            GameObject go8;
            go8 = Instantiate(Blocks[7], new Vector3(BlockHolder[3].position.x, BlockHolder[3].position.y, BlockHolder[3].position.z), Quaternion.identity);
            go8.transform.localScale = new Vector3(.0096f, .0096f, .0096f);

        }

    }

    /// <summary>
    /// The clicked transform must carry a PuzzleOneBlockInfo; without one, GetComponent returns
    /// null and reading canImove throws a NullReferenceException. Moving a block does not update
    /// any Holder flag here.
    /// </summary>
    public void Interact(Transform clicked)
    {
        if (clicked.GetComponent<PuzzleOneBlockInfo>().canImove)
        {
            // Tweens the world position over one second to CanBeMovedTo's x and z while keeping
            // the block's current y, so it slides level.
            clicked.transform.DOMove(new Vector3(CanBeMovedTo.position.x, clicked.position.y, CanBeMovedTo.position.z), 1f);
            AudioManager.Ins.PlaySound(0, 7);
        }
        else
        {
            AudioManager.Ins.PlaySound(3, 0);
        }
    }

    int arrStep;
    bool canBeMoved;

    /// <summary>
    /// Moved to layer 2 by Cleanup after completion.
    /// </summary>
    public GameObject EbuttonP1;

    /// <summary>
    /// Polls completion every frame rather than reacting to the Holder flags being set.
    /// </summary>
    public void Update()
    {
        Complete();
    }

    public void Complete()
    {
        // The PuzzleRoom1Complete clause makes the body run only once; after the first pass it is
        // true and the whole condition fails, even with all holders still filled.
        if (Holder0 && Holder1 && Holder2 && Holder3 && Holder4 && Holder5 && Holder6 && Holder7 && !DataManager.Ins.PuzzleRoom1Complete)
        {
            DataManager.Ins.PuzzleRoom1Complete = true;
            DataManager.Ins.Shurin = true;
            DataManager.Ins.AssignComp("Shurin");
            AudioManager.Ins.PlaySound(10, 8);
            // The door check runs first, and then this puzzle's door is unlocked directly.
            MasterController.Ins.DoorCheck();
            DoorControllerPuzzle.Ins.DoorLock = false;
            Destroy(roomTrigger);
            // Clears the player's in-room state, because the trigger that marks the room is
            // destroyed on the line above.
            PlayerBehavior.Ins.inPuzzleRoom = false;
            // Runs last, after the completion state and the door have been updated.
            Cleanup();
        }
    }

    /// <summary>
    /// Removes each listed block's collider, puzzle info and rigidbody, then moves it to layer 2,
    /// Unity's built-in Ignore Raycast layer. Clicks can then no longer reach the blocks, and the
    /// physics can no longer push them. Destroy takes effect at the end of the frame, not
    /// immediately.
    /// </summary>
    void Cleanup()
    {
        foreach (var item in BlockIns)
        {
            Destroy(item.GetComponent<BoxCollider>());
            Destroy(item.GetComponent<PuzzleOneBlockInfo>());
            Destroy(item.GetComponent<Rigidbody>());
            item.layer = 2;

        }
        EbuttonP1.layer = 2;
        // Destroys the object that MasterController.Ins.Puzzle1SpinUp refers to.
        Destroy(MasterController.Ins.Puzzle1SpinUp);
    }


}
