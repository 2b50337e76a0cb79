/*
 * Builds the six reference shapes matched by AnalyseShapes.Id, each given as id, name, rho in mm,
 * theta, beta and invers false.
 */
using System.Collections.Generic;
    
public class ConfigShape : Config
{
    

    //traitement creation des pieces
    public override List<Piece> createPiece() {
        List<Piece> pieces_selbenix = new List<Piece>();

		Piece p1 = new PieceShape(0, "carre", 38, 99, 10, false);
        Piece p2 = new PieceShape(1, "rond", 34, 81, 1, false);
        Piece p3 = new PieceShape(2, "triangle", 30, 90, 0, false);
        Piece p4 = new PieceShape(3, "etoile", 38, 90, 180, false);
		// triangle and goutte share theta 90 and their rho windows (26–32 and 30–36) overlap, so a
		// measured rho of 31 matches both and goutte, listed later, wins.
		Piece p5 = new PieceShape (4, "goutte",  34, 90,  10, false);
        Piece p6 = new PieceShape(5, "haricot", 34, 108, 14, false);
       
        pieces_selbenix.Add(p1);
        pieces_selbenix.Add(p2);
        pieces_selbenix.Add(p3);
        pieces_selbenix.Add(p4);
        pieces_selbenix.Add(p5);
        pieces_selbenix.Add(p6);

        return pieces_selbenix;
    }

   
}
