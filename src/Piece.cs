/*
 * Base of the legacy pieces (PieceLetter, PieceShape, PieceAnimals, PieceNumber) that PieceDetector
 * finds and AreaReadingPieces hands to the literacy cards. The id is an int (the ASCII code of a
 * letter, the digit of a number, the index of a shape or animal); name is the grapheme the literacy
 * activities compare. Each family keeps its own measures and contact points.
 */
using UnityEngine;

public abstract class Piece
{
    public int id;
    public string name;

    /// <summary>
    /// True for a piece made from a dropped card rather than read from the screen.
    /// </summary>
    public bool isFromDraggable;

    #region Letter
    public float d1, d2;
    public bool iso;
    public Touch ptALetter, ptBLetter, ptCLetter;

    // Graphemes of the KK, phonics and ShapeTogether pieces, read with the new detection's tables
    public string NLletter;
    public bool isoNL;
    public Touch ptANL, ptBNL, ptCNL;
    #endregion

    #region Shape and number
    public double rho, theta, beta, dBase, alpha;
    public bool invers;
    public string nomForme;
    public Contact ptAShape, ptBShape, ptCShape;
    public Contact ptANumber, ptBNumber, ptCNumber;
    #endregion

    #region Animal
    public double angle_1, angle_2, angle_3, diff;
    public string AnimalName;
    public Touch ptAAnimal, ptBAnimal, ptCAnimal;
    #endregion

    protected Piece(int id, string name)
    {
        this.id = id;
        this.name = name;
    }

    /// <summary>
    /// Gives a matched letter its id, its grapheme and the measured sides.
    /// </summary>
    public void setPiece(int id, float d1, bool iso, float d2)
    {
        this.id = id;
        this.name = ((char)id).ToString();
        this.d1 = d1;
        this.iso = iso;
        this.d2 = d2;
    }

    public void setPointsLetter(Touch ptA, Touch ptB, Touch ptC)
    {
        ptALetter = ptA;
        ptBLetter = ptB;
        ptCLetter = ptC;
    }

    public void setPointsShape(Contact ptA, Contact ptB, Contact ptC)
    {
        ptAShape = ptA;
        ptBShape = ptB;
        ptCShape = ptC;
    }

    public void setPointsAnimal(Touch ptA, Touch ptB, Touch ptC)
    {
        ptAAnimal = ptA;
        ptBAnimal = ptB;
        ptCAnimal = ptC;
    }

    /// <summary>
    /// Middle of the three letter contacts, in screen pixels.
    /// </summary>
    public Vector2 GetPieceLetterCenter()
    {
        return (ptALetter.position + ptBLetter.position + ptCLetter.position) / 3f;
    }
}
