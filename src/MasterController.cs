using UnityEngine;

public class MasterController : MonoBehaviour
{
    public static MasterController Ins;

    public GameObject Puzzle1SpinUp, Puzzle2SpinUp;
    public GameObject MasterDoor;

    private void Awake()
    {
        Ins = this;
    }

    // each puzzle room calls this when it is complete; the master door opens once all four are
    public void DoorCheck()
    {
        if (DataManager.Ins.PuzzleRoom1Complete && DataManager.Ins.PuzzleRoom2Complete && DataManager.Ins.PuzzleRoom3Complete && DataManager.Ins.PuzzleRoom4Complete)
        {
            MasterDoor.GetComponentInParent<Animator>().Play("Open");
        }
    }
}
