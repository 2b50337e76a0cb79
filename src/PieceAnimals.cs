/// <summary>
/// Classe concrete de la pièce animaux
/// </summary>
public class PieceAnimals : Piece {

    /// <summary>
    /// Constructeur de la classe PieceAnimals
    /// </summary>
    /// <param name="id">l'id de la pièce</param>
    /// <param name="name">le nom de la pièce (pour l'affichage dans la console)</param>
    /// <param name="angle_1">La valeur de l'angle 1 </param>
    /// <param name="angle_2">La valeur de l'angle 2 </param>
    /// <param name="angle_3">La valeur de l'angle 3 </param>
    public PieceAnimals(int id, string name, double angle_1, double angle_2, double angle_3) : base(id, string.Empty)
    {

        // Angles are stored as given; AnalyseAnimals compares them index by index with measured
        // angles sorted largest first.
        this.angle_1 = angle_1;
        this.angle_2 = angle_2;
        this.angle_3 = angle_3;

        // diff is the gap between the second and third angles: 60 − 30 = 30 for the horse, 0 for
        // the chicken.
        diff = angle_2 - angle_3;
        AnimalName = name;

    }

    /// <summary>
    /// Copies id, angles, diff and AnimalName from a template but no touch points, so each
    /// detection gets its own object to attach points to.
    /// </summary>
    public PieceAnimals(Piece template) : base(template.id, string.Empty)
    {
        this.angle_1 = template.angle_1;
        this.angle_2 = template.angle_2;
        this.angle_3 = template.angle_3;
        this.diff = template.diff;
        AnimalName = template.AnimalName;
    }
}
