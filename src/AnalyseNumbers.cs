/*
 * Identifies number pieces: a base of two contacts 26 mm apart (± 2.2) and a satellite whose
 * distance rho from the middle of the base and angle theta to it name the digit (± 2 mm, ± 4.5°),
 * as NumberPieceAnalyse does in the new detection. Positions are scaled by the two stored dimension
 * factors; each touch belongs to one piece at most.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyseNumbers : Analyse
{
    static float BASE_SIZE = 26f;
    static float BASE_SIZE_TOLERANCE = 2.2f;
    static float VALEUR_TOLERANCE_RHO = 2f;
    static float VALEUR_TOLERANCE_THETA = 4.5f;

    private float globalDimensions_largeur;
    private float globalDimensions_hauteur;
    private Maths m = new Maths();

    public AnalyseNumbers(float hauteur, float largeur)
    {
        this.globalDimensions_hauteur = hauteur;
        this.globalDimensions_largeur = largeur;
    }

    public override void analyseTouchsNumbers(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        pieces_trouves.Clear();
        List<int> usedFingers = new List<int>();

        for (int i = 0; i < input.Length - 1; i++)
        {
            for (int j = i + 1; j < input.Length; j++)
            {
                float dBase = m.getDist(PixelToMm(input[i].position), PixelToMm(input[j].position));
                if (usedFingers.Contains(input[i].fingerId) || usedFingers.Contains(input[j].fingerId) || Mathf.Abs(dBase - BASE_SIZE) >= BASE_SIZE_TOLERANCE)
                {
                    continue;
                }

                // A is the contact on the left, B the one on the right
                Touch tA = PixelToMm(input[i].position).x < PixelToMm(input[j].position).x ? input[i] : input[j];
                Touch tB = tA.fingerId == input[i].fingerId ? input[j] : input[i];

                for (int k = 0; k < input.Length; k++)
                {
                    if (k == i || k == j || usedFingers.Contains(input[k].fingerId) || pieces_trouves.Count >= input.Length / 3)
                    {
                        continue;
                    }

                    Piece piece = testTroisPoints(PixelToMm(tA.position), PixelToMm(tB.position), PixelToMm(input[k].position), pieces_selbenix);
                    if (piece.id != -1)
                    {
                        piece.dBase = dBase;
                        piece.ptANumber = new Contact(tA, piece.id);
                        piece.ptBNumber = new Contact(tB, piece.id);
                        piece.ptCNumber = new Contact(input[k], piece.id);
                        pieces_trouves.Add(piece);
                        usedFingers.AddRange(new[] { tA.fingerId, tB.fingerId, input[k].fingerId });
                        break;
                    }
                }
            }
        }

        pieces_trouves_prec.Clear();
        pieces_trouves_prec.AddRange(pieces_trouves);
    }

    /// <summary>
    /// The first template within the tolerances gives the digit; alpha is the base's direction less
    /// the template's turn, in (-180, 180].
    /// </summary>
    public Piece testTroisPoints(Vector2 ptA, Vector2 ptB, Vector2 ptC, List<Piece> pieces_selbenix)
    {
        Vector2 center = m.Center(ptA, ptB);
        double rho = m.getDist(center, ptC);
        double theta = m.getTheta(center, ptB, ptC);
        Piece ret = new PieceNumber();

        foreach (Piece p in pieces_selbenix)
        {
            if (Mathf.Abs((float)(rho - p.rho)) < VALEUR_TOLERANCE_RHO && Mathf.Abs((float)(theta - p.theta)) < VALEUR_TOLERANCE_THETA)
            {
                ret = new PieceNumber(p.id, rho, theta, p.beta);
                ret.alpha = m.getAlpha(center, ptB, ptA, ptC) - p.beta;
                if (ret.alpha <= -180)
                {
                    ret.alpha += 360;
                }
                break;
            }
        }

        return ret;
    }

    public Vector2 PixelToMm(Vector2 p)
    {
        p.x *= globalDimensions_largeur;
        p.y *= globalDimensions_hauteur;
        return p;
    }

    public override void analyseTouchsLetters(Touch[] input, List<Piece> pieces_selbenix, ref Piece p)
    {
        Debug.Log("Error: You are in Number Mode but trying to read a Letter");
    }

    public override void analyseTouchsShapes(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        Debug.Log("Error: You are in Number Mode but trying to read a Shape");
    }

    public override void analyseTouchsAnimals(Touch[] input, ref List<Piece> pieces_trouves)
    {
        Debug.Log("Error: You are in Number Mode but trying to read an Animal");
    }
}
