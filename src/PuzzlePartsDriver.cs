/*
 * Slides or tilts a piece by key without any blocking checks or sound. Keys 1 and 2 move it 2
 * units down or up local X, and keys 3 and 4 turn it 60 degrees either way about local X. Every
 * move takes speed seconds with ease-in-out, and any other key does nothing. Ins holds the
 * instance that started most recently.
 */
using UnityEngine;
using DG.Tweening;

public class PuzzlePartsDriver : MonoBehaviour
{
    #region ALL VARS

    public static PuzzlePartsDriver Ins;

    public GameObject space;
    public GameObject[] Takers;
    public GameObject[] rightDetect;
    public GameObject[] leftDetect;
    public float speed =1;
    #endregion
    private void Start()
    {
        Ins = this;
    }

    public void Drivers(int choice)
    {
        switch (choice)
        {
            default:
                break;
        }
        

    }
    public void MovePiece(Transform Mover, int Key)
    {
        switch (Key)
        {
            case 1:

                 Mover.DOLocalMoveX(-2, speed).SetRelative().SetEase(Ease.InOutQuad);
                 break;
          
            case 2:

                 Mover.DOLocalMoveX(2, speed).SetRelative().SetEase(Ease.InOutQuad);
                break;
            case 3:
                   // With SetRelative, the 60 degrees is added to the current local rotation.
                   Mover.DOLocalRotate(new Vector3(60,0,0), speed, RotateMode.Fast).SetRelative().SetEase(Ease.InOutQuad);
                break;
            case 4:
                   Mover.DOLocalRotate(new Vector3(-60, 0, 0), speed, RotateMode.Fast).SetRelative().SetEase(Ease.InOutQuad);
                break;

        }
    }
}
