/*
 * Builds the digit templates that AnalyseNumbers compares with: for each digit the distance rho in
 * mm from the middle of the base to the satellite, its angle theta to the base and the turn beta.
 */
using System.Collections.Generic;

public class ConfigNumber : Config
{
    public override List<Piece> createPiece()
    {
        List<Piece> pieces_selbenix = new List<Piece>();

        pieces_selbenix.Add(new PieceNumber(0, 34, 90, 0));
        pieces_selbenix.Add(new PieceNumber(1, 34, 72, 216));
        pieces_selbenix.Add(new PieceNumber(2, 42, 108, 0));
        pieces_selbenix.Add(new PieceNumber(3, 38, 99, 350));
        pieces_selbenix.Add(new PieceNumber(4, 34, 108, 325));
        pieces_selbenix.Add(new PieceNumber(5, 42, 90, 180));
        pieces_selbenix.Add(new PieceNumber(6, 46, 81, 2));
        pieces_selbenix.Add(new PieceNumber(7, 42, 72, 187));
        pieces_selbenix.Add(new PieceNumber(8, 38, 81, 0));
        pieces_selbenix.Add(new PieceNumber(9, 46, 99, 159));

        return pieces_selbenix;
    }
}
