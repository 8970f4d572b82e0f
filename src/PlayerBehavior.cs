/*
 * Holds whether the player is in a puzzle room.
 */
using UnityEngine;

public class PlayerBehavior : MonoBehaviour
{
    public static PlayerBehavior Ins;

    public bool inPuzzleRoom;

    private void Awake()
    {
        Ins = this;
    }
}
