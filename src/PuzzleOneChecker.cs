/*
 * Marks a slot as free while no collider is inside it and publishes its transform as
 * PuzzleOneManager.CanBeMovedTo, first 0.2 s after start and again whenever a collider leaves.
 */
using UnityEngine;

public class PuzzleOneChecker : MonoBehaviour
{
    public bool canBeMovedTo = true;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("MyStatus", 0.2f);
    }

    private void OnTriggerEnter(Collider collision)
    {
        // Entering only clears the flag; it does not change the manager's CanBeMovedTo.
        canBeMovedTo = false;
    }

    private void OnTriggerExit(Collider other)
    {
        canBeMovedTo = true;
        MyStatus();
    }

    public void MyStatus()
    {
        if (canBeMovedTo)
        {
            PuzzleOneManager.Ins.CanBeMovedTo = transform;
        }
    }
}
