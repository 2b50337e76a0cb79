/*
 * Legacy number piece: a base of two contacts and a satellite, placed by rho and theta like the
 * shapes; beta is the template's turn, taken off alpha to give the piece's orientation.
 */
public class PieceNumber : Piece
{
    public PieceNumber(int id, double rho, double theta, double beta) : base(id, id.ToString())
    {
        this.rho = rho;
        this.theta = theta;
        this.beta = beta;
    }

    public PieceNumber() : base(-1, string.Empty)
    {
    }
}
