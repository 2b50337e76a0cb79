/*
 * Shape piece: the full constructor stores a reference shape's geometry and name, while the
 * parameterless one makes an unidentified piece with id -1, as analysis uses before matching.
 */
using UnityEngine;

public class PieceShape : Piece
{



    public PieceShape(int id, string nomForme, double rho, double theta, double beta, bool invers) : base(id, string.Empty)
    {

        this.rho = rho;
        this.theta = theta;
        this.beta = beta;
        this.invers = invers;
        this.nomForme = nomForme;
    }

    public PieceShape() : base(-1, string.Empty)
    {
    }

}
