/*
 * Shared game state: room and pressure completion, companion flags, puzzle choices and the
 * assigned companion, reached through the Ins that Awake sets.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static DataManager Ins;

    public bool valve1Turn, valve2Turn, valve3Turn, valve4Turn, pressureSolved;
    public bool PuzzleRoom1Complete, PuzzleRoom2Complete, PuzzleRoom3Complete, PuzzleRoom4Complete;
    public bool Shurin, Amada, Wilrem, Ark;
    public int puzzle1choice, puzzle2choice, puzzle3choice, puzzle4choice;
    public string assignedComp;

    private void Awake()
    {
        Ins = this;
    }

    public void AssignComp(string comp)
    {
        assignedComp = comp;
    }
}
