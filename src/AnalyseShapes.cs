/*
 * Recognises shape pieces in one frame of screen touches, where each piece presses three contacts
 * whose geometry matches an entry of the reference list. analyseTouchsShapes drives a frame in
 * this order: signature wraps the touches in Contacts tagged with the id of the previous-frame
 * piece owning the same finger; analyseIm tries pairs of contacts about BASE_SIZE mm apart as a
 * base, with each other contact as a third point; verif drops candidates whose contacts belong to
 * a different old piece; perenne re-adds old pieces still holding a finger. The result is copied
 * into pieces_trouves_prec, the state carried into the next call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyseShapes : Analyse {

    //RESOLUTION DE DETECTION
    private float globalDimensions_largeur;
    private float globalDimensions_hauteur;

	 // PARAMETRE DES DIMENSIONS
    static float BASE_SIZE = 26f;
    static float BASE_SIZE_TOLERANCE_HAUT = 1.5f;
    static float BASE_SIZE_TOLERANCE_BAS = 3f;

	 // PARAMETRE DES DIMENSIONS
    static float VALEUR_TOLERANCE_THETA = 4.5f;
    static float VALEUR_TOLERANCE_RHO_HAUT = 2f;
    static float VALEUR_TOLERANCE_RHO_BAS = 4f;


    //PARAMETRE DE SUVI
    private Maths m = new Maths();

    /// <summary>
    /// Arguments come as hauteur then largeur; PixelToMm uses them as per-axis scale factors.
    /// </summary>
    public AnalyseShapes(float hauteur, float largeur)
    {
        this.globalDimensions_hauteur = hauteur;
        this.globalDimensions_largeur = largeur;
    }

    //ANALYSE DES POINTS EN CONTACT
    public override void analyseTouchsShapes(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        // The output starts empty each frame, while pieces_trouves_prec still holds last frame's
        // result for signature and perenne.
        pieces_trouves.Clear();
        List<Contact> signatures = signature(input, pieces_trouves_prec);

        analyseIm(signatures, ref pieces_trouves, pieces_selbenix);
        // verif removes the contacts used by accepted pieces from signatures, so perenne then
        // treats those fingers as gone for old pieces; pieces re-added by perenne are never passed
        // through verif.
        verif(ref pieces_trouves, ref signatures);

        //LET ALIVE
        perenne(ref pieces_trouves, signatures, pieces_trouves_prec);

        // Copying element by element keeps the two lists separate objects, so the Clear on
        // pieces_trouves at the start of the next call does not empty the previous-frame list.
        pieces_trouves_prec.Clear();

        foreach (Piece p in pieces_trouves) {
            pieces_trouves_prec.Add(p);
        }
    }
  

    //DETECTION PAR COUPLE DE POINTS

    //ANALYSE LES COUPLES DE POINT DETECTE
    public void analyseIm(List<Contact> input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        //First two points  
        for (int i = 0; i < input.Count - 1; i++)
        {
            // Each unordered pair (i, j) with i < j is tried once as the base of a triangle.
            for (int j = i + 1; j < input.Count; j++)
            {
                Vector2 ptA;
                ptA = new Vector2();
                Vector2 ptB;
                ptB = new Vector2();
                Vector2 ptC;
                ptC = new Vector2();
                Contact contactPtA = new Contact();
                Contact contactPtB = new Contact();
                Contact contactPtC = new Contact();

                double dBase = m.getDist(PixelToMm(input[i].t.position), PixelToMm(input[j].t.position));

                if (dBase < BASE_SIZE + BASE_SIZE_TOLERANCE_HAUT  && dBase > BASE_SIZE - BASE_SIZE_TOLERANCE_BAS )// L1 connect the point1 and 2 that is bigger than BASE_SIZE_TOLERANCE_BAS and smaller than BASE_SIZE_TOLERANCE_HAUT
                {
                    // The base is ordered so that ptA has the smaller x in mm; theta and alpha are
                    // measured from the base centre toward ptB, so this ordering fixes their sign.
                    if (PixelToMm(input[i].t.position).x < PixelToMm(input[j].t.position).x)
                    {
                        // PORT to mM
                        ptA = PixelToMm(input[i].t.position);
                        ptB = PixelToMm(input[j].t.position);


                        contactPtA = input[i];
                        contactPtB = input[j];

                    }
                    else
                    {
                        //PORT to mM
                        ptA = PixelToMm(input[j].t.position);

                        ptB = PixelToMm(input[i].t.position);

                        contactPtA = input[j];
                        contactPtB = input[i];
                    }

                    Piece newPiece = new PieceShape();//the third point should be in order to create a piece
                    for (int k = 0; k < input.Count; k++)
                    {
                        // A contact is excluded as third point by comparing its mm position with
                        // ptA and ptB, not by index, so a contact at exactly the same position as
                        // a base point is also skipped.
                        if (PixelToMm(input[k].t.position) != ptA && PixelToMm(input[k].t.position) != ptB)
                        {

                            ptC = PixelToMm(input[k].t.position);
                            contactPtC = input[k];
                            newPiece = testTroisPoints(ptA, ptB, ptC, pieces_selbenix);
                            newPiece.setPointsShape(contactPtA, contactPtB, contactPtC);



                        }

                        // A candidate is kept only if identified, not already listed, no other
                        // contact lies inside triangle ABC, and the list is below input.Count / 3
                        // in integer division; for example 7 contacts allow at most 2 pieces.
                        if (newPiece.id != -1 && !pieces_trouves.Contains(newPiece) && pieces_trouves.Count < input.Count / 3 &&  NoContactInTriangle(input, ptA, ptB, ptC))
                        {

                            // Copying each touch's fingerId into fingId lets signature and perenne
                            // match this piece to touches in later frames.
                            newPiece.ptAShape.fingId = newPiece.ptAShape.t.fingerId;
                            newPiece.ptBShape.fingId = newPiece.ptBShape.t.fingerId;
                            newPiece.ptCShape.fingId = newPiece.ptCShape.t.fingerId;
                            pieces_trouves.Add(newPiece);

                        }

                    }

                }

            }

        }




    }

    /// <summary>
    /// Builds a candidate from a triangle: dBase is |AB|, rho is the distance from the midpoint of
    /// AB to C, then Id fills id, beta and name. alpha is corrected by the matched beta and wrapped
    /// once: alpha -170 with beta 20 gives -190, then +360 = 170. Only values below -180 are
    /// wrapped.
    /// </summary>
    public Piece testTroisPoints(Vector2 ptA, Vector2 ptB, Vector2 ptC, List<Piece> pieces_selbenix)
    {
        Piece ret = new PieceShape();
        ret.id = -1;


        double dBase = m.getDist(ptA, ptB);
        Vector2 center = m.Center(ptA, ptB);

        //GETTHEXYTHETAPHI
        double rho = m.getDist(center, ptC);

        //THETA

        double theta = m.getTheta(center, ptB, ptC);

        //ALPHA
        double alpha = m.getAlpha(center, ptB, ptA, ptC);

        Id(ref ret,  rho,  theta,  pieces_selbenix);
        ret.dBase = dBase;
        ret.rho = rho;
        ret.theta = theta;
        ret.alpha = alpha- ret.beta;
        if (ret.alpha < -180) {
            ret.alpha += 360;
        }
      
        return ret;
    }

    /// <summary>
    /// Each matching reference overwrites the previous one, so on overlapping tolerances the last
    /// match in list order wins; with no match the piece keeps its id of -1.
    /// </summary>
    public void Id(ref Piece piece_trouve, double rho_, double theta_, List<Piece> pieces_selbenix)
    {

        foreach (Piece p in pieces_selbenix)
        {

            if (rho_ < p.rho + VALEUR_TOLERANCE_RHO_HAUT && rho_ > p.rho - VALEUR_TOLERANCE_RHO_BAS && Mathf.Abs((float)(theta_ - p.theta)) < VALEUR_TOLERANCE_THETA)
            {
                piece_trouve.id = p.id;
				piece_trouve.beta = p.beta;
				piece_trouve.nomForme = p.nomForme;
            }

        }
    }

    //Conversion valeur ecrans
    public Vector2 PixelToMm(Vector2 p)
    {
        // Scales the touch position by the stored dimensions: in LandscapeLeft x uses largeur and
        // y uses hauteur, in any other orientation the two are swapped. With hauteur 0.1 and
        // largeur 0.2, (100, 50) in LandscapeLeft gives (20, 10).
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            p.x *= this.globalDimensions_largeur;
            p.y *= this.globalDimensions_hauteur;
        }
        else
        {
            p.x *= this.globalDimensions_hauteur;
            p.y *= this.globalDimensions_largeur;
        }

        return p;

    }


    /// <summary>
    /// For each previous-frame piece, the fingIds of corners whose finger is absent from the
    /// remaining contacts are set to -1, and the piece is re-added if at least one of its three
    /// fingers is still present. Old pieces are changed in place.
    /// </summary>
    public void perenne(ref List<Piece> pieces_trouves, List<Contact> input, List<Piece> p_anciennes)
    {


        foreach (Piece p in p_anciennes)
        {
            bool finderA = false;
            bool finderB = false;
            bool finderC = false;

            foreach (Contact x in input)
            {

                if (x.t.fingerId == p.ptAShape.fingId)
                {
                    finderA = true;
                }

                if (x.t.fingerId == p.ptBShape.fingId)
                {
                    finderB = true;
                }

                if (x.t.fingerId == p.ptCShape.fingId)
                {
                    finderC = true;
                }

            }

            if (!finderA)
            {
                p.ptAShape.fingId = -1;
            }

            if (!finderB)
            {
                p.ptBShape.fingId = -1;
            }


            if (!finderC)
            {
                p.ptCShape.fingId = -1;
            }

            if (finderA || finderB || finderC)
            {

                pieces_trouves.Add(p);
            }


        }


    }

    // non conflictuelle

	public List<Contact> signature(Touch[] input, List<Piece> p_anciennes)
    {


        // Every touch first becomes a Contact with id -1; a contact whose finger matches any
        // corner of an old piece takes that piece's id, the last matching old piece winning.
        List<Contact> retour = new List<Contact>();


        for (int i = 0; i < input.Length; i++)
        {
            Contact contact = new Contact(input[i], -1);

            retour.Add(contact);
        }

       foreach(Contact c in retour){
            foreach(Piece p in p_anciennes ){
				if (c.t.fingerId==p.ptAShape.fingId||c.t.fingerId==p.ptBShape.fingId||c.t.fingerId==p.ptCShape.fingId) {
					c.id = p.id;
				}
            }
        }
        return retour;
    }

    /// <summary>
    /// Keeps a piece only if each of its three contacts has id -1 or this piece's own id, so a
    /// finger still owned by a different old piece blocks the new detection. Contacts of kept
    /// pieces are removed from the list passed in, the same list perenne scans afterwards.
    /// </summary>
    public void verif(ref List<Piece> pieces_trouves, ref List<Contact> input) {
        List<Piece> retour = new List<Piece>();
        foreach (Piece p in pieces_trouves)
        {
            if (p.ptAShape.id == p.id || p.ptAShape.id == -1)
            {
                if (p.ptBShape.id == p.id || p.ptBShape.id == -1)
                {
                    if (p.ptCShape.id == p.id || p.ptCShape.id == -1)
                    {
                        retour.Add(p);
                        input.Remove(p.ptAShape);
                        input.Remove(p.ptBShape);
                        input.Remove(p.ptCShape);
                    }
                }
            }
        }
        // The list is refilled in place so the caller's reference keeps pointing at the same
        // object.
        pieces_trouves.Clear();
        foreach (Piece p in retour) {
            pieces_trouves.Add(p);
        }

    }

    /// <summary>
    /// Returns false as soon as any contact other than the three corners lies inside triangle ABC
    /// according to m.PointInTriangle, and true otherwise.
    /// </summary>
    public bool NoContactInTriangle(List<Contact> points, Vector2 ptA, Vector2 ptB, Vector2 ptC)
    {
        bool isIn = false;
        foreach (Contact contact in points)
        {
            if (PixelToMm(contact.t.position) != ptA && PixelToMm(contact.t.position) != ptB && PixelToMm(contact.t.position) != ptC)
            {
                isIn = m.PointInTriangle(PixelToMm(contact.t.position), ptA, ptB, ptC);
            }
            if (isIn)
            {
                return false;
            }
        }

        return true;
    }

    // abstract Methods
    public override void analyseTouchsNumbers(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        // The other modes are not handled by this analyser; each only logs a message and leaves
        // its ref arguments unchanged.
        Debug.Log("Error: You are in Number Mode but trying to read a Shape");
    }

    public override void analyseTouchsLetters(Touch[] input, List<Piece> pieces_selbenix, ref Piece p)
    {
        Debug.Log("Error: You are in Number Mode but trying to read a Letter");
    }

	public override void analyseTouchsAnimals (Touch[] input, ref List<Piece> pieces_trouves) {
		Debug.Log("Error: You are in Number Mode but trying to read an Animal");
	}

}
