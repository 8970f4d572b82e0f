/*
 * Holds the door lock flag, reached through Ins.
 */
using UnityEngine;

public class DoorControllerPuzzle : MonoBehaviour
{
    public static DoorControllerPuzzle Ins;

    public bool DoorLock;

    private void Awake()
    {
        Ins = this;
    }
}
