/*
 * Finishes room three after Puzzle3Master's final slide. Cleanup puts each child of coreRotate and
 * the E button on layer 2, unlocks the door and destroys the trigger. It then ends the player's
 * puzzle-room state, disables Puzzle3Master, records completion, plays a sound and rechecks the
 * doors.
 */
using DG.Tweening;
using UnityEngine;

public class PuzzleRoom3Controller : MonoBehaviour
{
    public GameObject p3Trigger;
    public Transform coreRotate;
    public GameObject Ebutton;

    private void Start()
    {
        
    }

    public void Cleanup()
    {
        foreach (Transform layer in coreRotate)
        {
            layer.gameObject.layer = 2;
        }

        Ebutton.layer = 2;

        DoorControllerPuzzle.Ins.DoorLock = false;
        
        Destroy(p3Trigger);

        PlayerBehavior.Ins.inPuzzleRoom = false;

        GetComponent<Puzzle3Master>().enabled = false;
        DataManager.Ins.PuzzleRoom3Complete = true;
        DataManager.Ins.Wilrem = true;
        DataManager.Ins.AssignComp("Wilrem");
        AudioManager.Ins.PlaySound(10, 8, 1, false);
        MasterController.Ins.DoorCheck();
    }
}
