/// <summary>
/// Classe concrete de la pièce lettre
/// </summary>
public class PieceLetter : Piece {

    /// <summary>
    /// Constructeur de la classe PieceLetter
    /// </summary>
    /// <param name="id">l'id de la pièce</param>
    /// <param name="d1">la valeur de d1 (en mm)</param>
    /// <param name="iso">si la pièce est isocèle ou non</param>
    /// <param name="d2">la valeur de d2 (en mm)</param>
    public PieceLetter(int id, float d1, bool iso, float d2) : base(id, string.Empty)
    {
        // d1 is matched against the shortest measured side and d2 against the two longer ones,
        // averaged as they are when iso is true or after 4 mm is taken off their sum when false.
        this.d1 = d1;
        this.iso = iso;
        this.d2 = d2;

    }

    /// <summary>
    /// id -1 is also the marker detect_piece returns when no template matches.
    /// </summary>
    public PieceLetter() : base(-1, string.Empty){}

}
