using Selbenix;
using System.Collections.Generic;
using UnityEngine;
public abstract class Analyse {
    #region Analyse touches
    public abstract void analyseTouchsNumbers(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix);
    public abstract void analyseTouchsLetters(Touch[] input, List<Piece> pieces_selbenix, ref Piece p);
    public abstract void analyseTouchsShapes(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix);
    public abstract void analyseTouchsAnimals(Touch[] input, ref List<Piece> pieces_trouves);
    #endregion
}
/// <summary>
/// Structure servant pour les bornes des valeurs des aires des touches des pièces.
/// </summary>
public struct piece_infos {
    /// <summary>
    /// bornes pour le premier cercle
    /// </summary>
    public double a1_min, a1_max;
    /// <summary>
    /// bornes pour le deuxième cercle
    /// </summary>
    public double a2_min, a2_max;
    /// <summary>
    /// bornes pour le troisième cercle
    /// </summary>
    public double a3_min, a3_max;
    public override string ToString(){
        return "("+a1_min+"/"+a1_max+")";
    }
}
