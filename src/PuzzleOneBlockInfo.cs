/*
 * Tracks one block of a nine-slot sliding puzzle. Each block registers with PuzzleOneManager and
 * learns which holder slot it sits in from trigger contacts. Every 0.02 s it checks whether that
 * slot neighbours the slot the manager reports as free, storing the answer in canImove. Every
 * frame it also reports whether it sits in its own target slot by writing one of the manager's
 * Holder0 to Holder7 flags.
 */
using UnityEngine;

public class PuzzleOneBlockInfo : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each block's Start, so it refers to whichever block started last.
    /// </summary>
    public static PuzzleOneBlockInfo Ins;
    /// <summary>
    /// Index into PuzzleOneManager.BlockHolder; it stays 0 until a matching trigger is entered.
    /// </summary>
    public int holderKey;
    public bool canImove;
    // Start is called before the first frame update
    void Start()
    {
        PuzzleOneManager.Ins.BlockIns.Add(gameObject);
        Ins = this;
        // The first run waits 0.2 s, the same delay PuzzleOneChecker uses before publishing a free
        // space, and then repeats every 0.02 s.
        InvokeRepeating("CanIMove", 0.2f, 0.02f);
    }


    /// <summary>
    /// Matches the collider by name against BlockHolder entries 0 to 8. Every test runs, so if two
    /// holders share a name the higher index wins, and a collider matching none leaves holderKey
    /// unchanged.
    /// </summary>
    void OnTriggerEnter(Collider collision)
    {
        if(collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[0].name)
        {
            holderKey = 0;
        }


        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[1].name)
        {
            holderKey = 1;
        }


        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[2].name)
        {
            holderKey = 2;
        }

        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[3].name)
        {
            holderKey = 3;
        }

        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[4].name)
        {
            holderKey = 4;
        }

        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[5].name)
        {
            holderKey = 5;
        }

        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[6].name)
        {
            holderKey = 6;
        }

        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[7].name)
        {
            holderKey = 7;
        }

        if (collision.gameObject.name == PuzzleOneManager.Ins.BlockHolder[8].name)
        {
            holderKey = 8;
        }       
    }

    /// <summary>
    /// Looks up the free space by name and sets canImove when holderKey is in that space's
    /// neighbour list; a name outside Space0 to Space8 leaves canImove as it was. For example, with
    /// Space1 free, a block at holder 2 gets true and one at holder 4 gets false. The lists mirror
    /// each other, so if space A lists holder B then space B lists holder A. Space8 has four
    /// neighbours, and every other space has two or three.
    /// </summary>
    public void CanIMove()
    {
        Transform movingHere = PuzzleOneManager.Ins.CanBeMovedTo;

        if(movingHere.name == "Space0")
        {
            if(holderKey == 1 || holderKey == 3)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space1")
        {
            if (holderKey == 0 || holderKey == 2 || holderKey == 8)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space2")
        {
            if (holderKey == 1 || holderKey == 4)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space3")
        {
            if (holderKey == 0 || holderKey == 8 || holderKey == 5)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space4")
        {
            if (holderKey == 8 || holderKey == 2 || holderKey == 7)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space5")
        {
            if (holderKey == 3 || holderKey == 6)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space6")
        {
            if (holderKey == 5 || holderKey == 7 || holderKey==8 )
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space7")
        {
            if (holderKey == 6 || holderKey == 4)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }

        if (movingHere.name == "Space8")
        {
            if (holderKey == 6 || holderKey == 3 || holderKey == 4 || holderKey == 1)
            {
                canImove = true;
            }
            else
            {
                canImove = false;
            }
        }
    }

    /// <summary>
    /// Only the block with the matching name writes a given flag: Block1(Clone) owns Holder0, and
    /// so on up to Block8(Clone) owning Holder7, so no block is tied to holder 8. Names must equal
    /// these strings exactly, including the (Clone) suffix that Instantiate adds.
    /// </summary>
    public void SolvedKey()
    {
       if(holderKey == 0 && name == "Block1(Clone)")
        {
            PuzzleOneManager.Ins.Holder0 = true;
        }
       else if (holderKey != 0 && name == "Block1(Clone)")
        {
            PuzzleOneManager.Ins.Holder0 = false;
        }

        if (holderKey == 1 && name == "Block2(Clone)")
        {
            PuzzleOneManager.Ins.Holder1 = true;
        }
        else if (holderKey != 1 && name == "Block2(Clone)")
        {
            PuzzleOneManager.Ins.Holder1 = false;
        }

        if (holderKey == 2 && name == "Block3(Clone)")
        {
            PuzzleOneManager.Ins.Holder2 = true;
        }
        else if (holderKey != 2 && name == "Block3(Clone)")
        {
            PuzzleOneManager.Ins.Holder2 = false;
        }

        if (holderKey == 3 && name == "Block4(Clone)")
        {
            PuzzleOneManager.Ins.Holder3 = true;
        }
        else if (holderKey != 3 && name == "Block4(Clone)")
        {
            PuzzleOneManager.Ins.Holder3 = false;
        }

        if (holderKey == 4 && name == "Block5(Clone)")
        {
            PuzzleOneManager.Ins.Holder4 = true;
        }
        else if (holderKey != 4 && name == "Block5(Clone)")
        {
            PuzzleOneManager.Ins.Holder4 = false;
        }

        if (holderKey == 5 && name == "Block6(Clone)")
        {
            PuzzleOneManager.Ins.Holder5 = true;
        }
        else if (holderKey != 5 && name == "Block6(Clone)")
        {
            PuzzleOneManager.Ins.Holder5 = false;
        }

        if (holderKey == 6 && name == "Block7(Clone)")
        {
            PuzzleOneManager.Ins.Holder6 = true;
        }
        else if (holderKey != 6 && name == "Block7(Clone)")
        {
            PuzzleOneManager.Ins.Holder6 = false;
        }

        if (holderKey == 7 && name == "Block8(Clone)")
        {
            PuzzleOneManager.Ins.Holder7 = true;
        }
        else if (holderKey != 7 && name == "Block8(Clone)")
        {
            PuzzleOneManager.Ins.Holder7 = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so a flag falls back to false as soon as its block leaves its target
        // holder.
        SolvedKey();
    }
}
