/*
 * Identifies a letter piece from exactly three touches by the side lengths of the triangle they
 * form. Positions are scaled by the two stored dimension factors, and the three pairwise distances
 * are sorted shortest first. detect_piece then matches the shortest side against each template's
 * d1 and the two longer ones against its d2, treating near-equal long sides as isosceles. The
 * result is always a Piece, with id -1 when nothing matched.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyseLetters : Analyse
{
    // tolérance acceptée entre la valeur mesurée et la valeur réelle
    static float TOLERANCE_BASE = 1.5f;
    /// <summary>
    /// Tolerances are open intervals in mm: ±1.5 on the shortest side and ±2 on the averaged long
    /// sides.
    /// </summary>
    static float TOLERANCE_COTE = 2.0f;
    private float globalDimensions_largeur;
    private float globalDimensions_hauteur;
    private Maths m = new Maths();
    
    public AnalyseLetters(float hauteur, float largeur)
    {
        this.globalDimensions_hauteur = hauteur;
        this.globalDimensions_largeur = largeur;
    }

    public override void analyseTouchsLetters(Touch[] input, List<Piece> pieces_selbenix, ref Piece p)
    {
        // With any other number of touches p is left unchanged.
        if (input.Length == 3)
        {
            float d1 = m.getDist(PixelToMm(input[0].position), PixelToMm(input[1].position));
            float d2 = m.getDist(PixelToMm(input[0].position), PixelToMm(input[2].position));
            float d3 = m.getDist(PixelToMm(input[1].position), PixelToMm(input[2].position));

            // Sorting loses which touches formed which side; the contact points below are attached
            // in input order.
            ord_croissant(ref d1, ref d2, ref d3);

            p = detect_piece(d1, d2, d3, pieces_selbenix);

            // detect_piece never returns null, so points are set on unmatched pieces too.
            p.setPointsLetter(input[0], input[1], input[2]);
        }
    }

    /// <summary>
    /// Cherche la pièce correspondant aux distances calculées
    /// </summary>
    /// <param name="D1">Distance la plus petite</param>
    /// <param name="D2">Deuxième distance la plus petite</param>
    /// <param name="D3">Distance la plus grand</param>
    /// <returns>La pièce trouvée (id -1 si aucune)</returns>
    public Piece detect_piece(float D1, float D2, float D3, List<Piece> pieces_selbenix)
    {
        Piece foundPiece = new PieceLetter(-1, 0, false, 0);
        int id = -1;
        bool iso = false;
        bool demi = false;

        foreach (Piece p in pieces_selbenix)
        {
            if (D1 > p.d1 - TOLERANCE_BASE && D1 < p.d1 + TOLERANCE_BASE)
            {
                // Long sides closer than 2 mm count as isosceles and those between 2 and 6 mm
                // apart as not; a gap of exactly 2, or of 6 or more, sets neither flag and matches
                // nothing. The flags depend only on the measurements, so once set they hold for
                // every later template.
                if (D3 - D2 < 2)
                {
                    iso = true;
                }
                else
                {
                    if (D3 - D2 < 6 && D3 - D2 > 2)
                    {
                        demi = true;
                    }
                }

                if (iso && p.iso)
                {
                    // Example: sides 15.2, 22.1 and 22.9 give a 0.8 gap and a mean of 22.5, inside
                    // (20, 24) for an isosceles template with d1 15 and d2 22.
                    if (((D2 + D3) / 2) < p.d2 + TOLERANCE_COTE && ((D2 + D3) / 2) > p.d2 - TOLERANCE_COTE)
                    {
                        id = p.id;
                    }
                }



                if (demi && !p.iso)
                {
                    // Subtracting 4 before averaging compares the pair with d2 and d2 + 4: sides
                    // 15, 21 and 25 give (21 + 25 − 4) / 2 = 21, inside (20, 24) for a
                    // non-isosceles template with d1 15 and d2 22.
                    if (((D2 + D3 - 4) / 2) < p.d2 + TOLERANCE_COTE && ((D2 + D3 - 4) / 2) > p.d2 - TOLERANCE_COTE)
                    {
                        id = p.id;
                    }
                }
            }
        }

        if (id != -1)
        {
            // A later matching template overwrites id, and the piece gets the measured D1 and D2
            // rather than the template's values.
            foundPiece.setPiece(id, D1, iso, D2);
        }

        return foundPiece;
    }

    /// <summary>
    /// Ordonne les trois distances par ordre croissant
    /// </summary>
    public void ord_croissant(ref float D1, ref float D2, ref float D3)
    {
        float tmp;

        // Three compare-and-swaps: the first two bring the minimum into D1, the last orders D2 and
        // D3. Example: 5, 3, 4 becomes 3, 5, 4 and then 3, 4, 5.
        if (D1 > D2)
        {
            tmp = D1;
            D1 = D2;
            D2 = tmp;
        }

        if (D1 > D3)
        {
            tmp = D1;
            D1 = D3;
            D3 = tmp;
        }

        if (D2 > D3)
        {
            tmp = D2;
            D2 = D3;
            D3 = tmp;
        }
    }

    public Vector2 PixelToMm(Vector2 p)
    {
        // Only Portrait scales x by largeur; every other orientation, PortraitUpsideDown included,
        // swaps the two factors. The distances come out in the templates' millimetres only if the
        // factors are per-pixel scales.
        if (Screen.orientation == ScreenOrientation.Portrait)
        {
            p.x = p.x * globalDimensions_largeur;
            p.y = p.y * globalDimensions_hauteur;
        }
        else
        {
            p.x = p.x * globalDimensions_hauteur;
            p.y = p.y * globalDimensions_largeur;
        }

        return p;
    }

    /// <summary>
    /// Letter mode reads only letters; the other analyse entry points just log and leave their
    /// arguments unchanged.
    /// </summary>
    public override void analyseTouchsNumbers(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        Debug.Log("Error: You are in Letter Mode but trying to read a Number");
    }

    public override void analyseTouchsShapes(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        Debug.Log("Error: You are in Letter Mode but trying to read a Shape");
    }

    public override void analyseTouchsAnimals(Touch[] input, ref List<Piece> pieces_trouves)
    {
        Debug.Log("Error: You are in Number Mode but trying to read an Animal");
    }
}
