/*
 * Each frame casts a ray from the screen centre of the main camera, up to 2 units, against
 * interactMask, and publishes the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class RayCastController : MonoBehaviour
{
    public static RayCastController Ins;
    public LayerMask interactMask;
    public string objectTag;
    public Transform objectTrans;
    public bool interact;

    void Start()
    {
        Ins = this;
    }

    void Update()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(.5f, .5f, 0));
        if (Physics.Raycast(ray, out hit, 2, interactMask))
        {
            // objectTag and objectTrans change only on a hit; after a miss they keep the last hit,
            // so check interact first.
            interact = true;
            objectTag = hit.collider.tag;
            objectTrans = hit.transform;
        }

        else
            interact = false;
    }
}
