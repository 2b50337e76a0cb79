/*
 * Builds the four animal templates in the fixed order dog, horse, chicken, rabbit with ids 0 to 3,
 * which AnalyseAnimals reads both by index and by these exact names. Each template lists its
 * interior angles largest first, and each set sums to 180°.
 */
using System.Collections.Generic;

/// <summary>
/// Classe concrete du configurateur d'appareil pour les pièces animaux
/// </summary>
public class ConfigAnimals : Config {
    /// <summary>
    /// Constructeur de la classe ConfigAnimals
    /// </summary>
    public ConfigAnimals() {}

    /// <summary>
    /// Méthode permettant la création des pièces animaux chargées de comparaison avec le digitalisateur (cf AnalyseAnimals)
    /// en fonction de la configuration du digitalisateur
    /// </summary>
    /// <returns>La liste des pièces animaux</returns>
    public override List<Piece> createPiece(){ // permet la création de pièce en fonction de la configuration fournie
        List<Piece> listP = new List<Piece>();
        // The dog is the only template with an obtuse angle, and AnalyseAnimals tries it only when
        // the largest measured angle reaches 97.5.
        Piece p1 = new PieceAnimals(0, "dog", 105, 37.5, 37.5);
        Piece p2 = new PieceAnimals(1, "horse", 90, 60, 30 );
        Piece p3 = new PieceAnimals(2, "chicken", 90, 45, 45);
        Piece p4 = new PieceAnimals(3, "rabbit", 60, 60 , 60);

        listP.Add(p1);
        listP.Add(p2);
        listP.Add(p3);
        listP.Add(p4);

        return listP;
    }
}
