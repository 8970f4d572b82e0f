/*
 * Ends the wheel puzzle room: it takes the wheels and button out of raycast reach, unlocks the
 * door, stops Puzzle4Controller, records completion and the Ark reward in DataManager, plays a
 * sound, and removes the room trigger.
 */
using UnityEngine;

public class Puzzle4RoomMaster : MonoBehaviour
{
    public static Puzzle4RoomMaster Ins;
    public GameObject Ebutton;
    public GameObject RoomTrigger;

    public GameObject Wheel1;
    public GameObject Wheel2;
    public GameObject Wheel3;
    public GameObject Wheel4;
    public GameObject Wheel5;

    void Start()
    {
        Ins = this;
    }
    public void Clean()
    {
        // Layer 2 is Unity's built-in Ignore Raycast layer.
        Ebutton.layer = 2;
        Wheel1.layer= 2;
        Wheel2.layer= 2;
        Wheel3.layer= 2;
        Wheel4.layer= 2;
        Wheel5.layer= 2;
        
        DoorControllerPuzzle.Ins.DoorLock = false;
        // Expects Puzzle4Controller on this same GameObject; disabling it stops the Update that
        // calls Clean.
        GetComponent<Puzzle4Controller>().enabled = false;
        DataManager.Ins.PuzzleRoom4Complete = true;
        AudioManager.Ins.PlaySound(10, 8, 1, false);
        DataManager.Ins.AssignComp("Ark");
        DataManager.Ins.Ark = true;

        MasterController.Ins.DoorCheck();
        Destroy(RoomTrigger);
        PlayerBehavior.Ins.inPuzzleRoom = false;
    }
}
