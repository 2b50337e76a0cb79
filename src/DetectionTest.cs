/*
 * Debug listener for piece events: each recognized piece appends its id to a UI text and logs its
 * alpha and upside-down state, and a leaving piece removes every occurrence of its id.
 */
using UnityEngine;
using UnityEngine.UI;
using Selbenix.M_Detection;

public class DetectionTest : MonoBehaviour
{
    [SerializeField]
    private Text text;

    private void Awake()
    {
        text.text = string.Empty;
    }

    public void onPieceRead(IDetectionHandler _src, AbstractPiece _piece)
    {
        text.text += _piece.id;
        Debug.LogFormat("Piece Alpha: {0} // Is Upside Down ? {1}", _piece.alpha, _piece.isUpsideDown());
    }

    public void onPieceLeave(IDetectionHandler _src, AbstractPiece _piece)
    {
        text.text = text.text.Replace(_piece.id, string.Empty);
    }
}
