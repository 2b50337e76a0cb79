/*
 * Builds the letter templates that AnalyseLetters.detect_piece compares measured triangles
 * against. Each template gives an id, the shortest side d1 in mm, whether the two long sides are
 * equal, and the long-side length d2. The capital and accented templates are added to the list
 * first and the lowercase ones last.
 */
using System.Collections.Generic;

/// <summary>
/// Classe concrete du configurateur d'appareil pour les pièces alphabets
/// </summary>
public class ConfigLetter : Config {


    /// <summary>
    /// Constructeur de la classe ConfigLetter
    /// </summary>
    public ConfigLetter() {}

    /// <summary>
    /// Méthode permettant la création des pièces alphabet chargées de comparaison avec le digitalisateur (cf AnalyseLetters)
    /// en fonction de la configuration du digitalisateur
    /// </summary>
    /// <returns>La liste des pièces alphabet</returns>
    public override List<Piece> createPiece(){ // permet la création de pièce en fonction de la configuration fournie
        List<Piece> listP = new List<Piece>();

        // No two templates share the same d1, iso and d2. d1 steps by 3 from 12 to 30 against a
        // ±1.5 tolerance, and d2 steps by 4 from 22 to 46 against ±2, both as open intervals.
        // Neighbouring windows therefore never overlap, a measurement can match at most one
        // template, and list order never decides between letters.
        Piece a = new PieceLetter(97,15.0f,false,22.0f);
        Piece b = new PieceLetter(98,15.0f,true,34.0f);

        // For a non-isosceles template like this one (d1 15, d2 26) the matcher expects long sides
        // of about 26 and 30 mm, since it takes 4 off their sum before averaging.
        Piece c = new PieceLetter(99,15,false,26);
        Piece d = new PieceLetter(100,18,false,34);
        // An isosceles template expects both long sides near d2, here about 22 mm with a shortest
        // side of about 18.
        Piece e = new PieceLetter(101,18,true,22);


        Piece f = new PieceLetter(102,12,true,30);

        Piece g = new PieceLetter(103,18,false,38);

        Piece h = new PieceLetter(104,18,false,26);
        Piece i = new PieceLetter(105,12,true,22);

        Piece j = new PieceLetter(106,12,true,38);

        Piece k = new PieceLetter(107,15,false,30);

        Piece l = new PieceLetter(108,12,true,34);

        Piece m = new PieceLetter(109,18,true,34);
        Piece n = new PieceLetter(110,18,true,30);
        Piece o = new PieceLetter(111,15,true,22);

        Piece p = new PieceLetter(112,18,false,30);


        Piece q = new PieceLetter(113,15,true,38);

        Piece r = new PieceLetter(114,15,true,26);

        Piece s = new PieceLetter(115,15,true,30);

        Piece t = new PieceLetter(116,12,true,26);
        Piece u = new PieceLetter(117,18,true,26);
        Piece v = new PieceLetter(118,21,false,26);
        
        Piece w = new PieceLetter(119,15,false,34);
        Piece x = new PieceLetter(120,18,false,22);

        Piece y = new PieceLetter(121,18,true,38);

        Piece z = new PieceLetter(122,21,true,22);

        // Awkward copy pasta 1 : the letter '^A'
        Piece hatA = new PieceLetter(65, 27, true, 34);
        // Capital templates use d1 from 21 to 30; at 21 they meet v and z, whose pairing of iso
        // and d2 differs from every capital at that length.
        listP.Add(hatA);
        // Awkward copy pasta 2 : the letter '^B'
        Piece hatB = new PieceLetter(66, 27, false, 38);
        listP.Add(hatB);
        // Awkward copy pasta 3 : the letter '^C'
        Piece hatC = new PieceLetter(67, 24, false, 30);
        listP.Add(hatC);
        // Awkward copy pasta 4 : the letter '^D'
        Piece hatD = new PieceLetter(68, 24, false, 38);
        listP.Add(hatD);
        // Awkward copy pasta 5 : the letter '^E'
        Piece hatE = new PieceLetter(69, 24, true, 42);
        listP.Add(hatE);
        // Awkward copy pasta 6 : the letter '^F'
        Piece hatF = new PieceLetter(70, 21, false, 42);
        listP.Add(hatF);
        // Awkward copy pasta 7 : the letter '^G'
        Piece hatG = new PieceLetter(71, 21, true, 38);
        listP.Add(hatG);
        // Awkward copy pasta 8 : the letter '^H'
        Piece hatH = new PieceLetter(72, 27, false, 30);
        listP.Add(hatH);
        // Awkward copy pasta 9 : the letter '^I'
        Piece hatI = new PieceLetter(73, 21, true, 42);
        listP.Add(hatI);
        // Awkward copy pasta 10 : the letter '^J'
        Piece hatJ = new PieceLetter(74, 21, true, 30);
        listP.Add(hatJ);
        // Awkward copy pasta 11 : the letter '^K'
        Piece hatK = new PieceLetter(75, 24, false, 42);
        listP.Add(hatK);
        // Awkward copy pasta 12 : the letter '^L'
        Piece hatL = new PieceLetter(76, 21, false, 34);
        listP.Add(hatL);
        // Awkward copy pasta 13 : the letter '^M'
        Piece hatM = new PieceLetter(77, 27, true, 38);
        listP.Add(hatM);
        // Awkward copy pasta 14 : the letter '^N'
        Piece hatN = new PieceLetter(78, 27, true, 30);
        listP.Add(hatN);
        // Awkward copy pasta 15 : the letter '^O'
        Piece hatO = new PieceLetter(79, 24, true, 30);
        listP.Add(hatO);
        // Awkward copy pasta 16 : the letter '^P'
        Piece hatP = new PieceLetter(80, 24, false, 34);
        listP.Add(hatP);
        // Awkward copy pasta 17 : the letter '^Q'
        Piece hatQ = new PieceLetter(81, 27, false, 34);
        listP.Add(hatQ);
        // Awkward copy pasta 18 : the letter '^R'
        Piece hatR = new PieceLetter(82, 24, true, 38);
        listP.Add(hatR);
        // Awkward copy pasta 19 : the letter '^S'
        Piece hatS = new PieceLetter(83, 21, false, 30);
        listP.Add(hatS);
        // Awkward copy pasta 20 : the letter '^T'
        Piece hatT = new PieceLetter(84, 21, true, 34);
        listP.Add(hatT);
        // Awkward copy pasta 21 : the letter '^U'
        Piece hatU = new PieceLetter(85, 30, true, 38);
        listP.Add(hatU);
        // Awkward copy pasta 22 : the letter '^V'
        Piece hatV = new PieceLetter(86, 24, true, 34);
        listP.Add(hatV);
        // Awkward copy pasta 23 : the letter '^W'
        Piece hatW = new PieceLetter(87, 30, true, 34);
        listP.Add(hatW);
        // Awkward copy pasta 24 : the letter '^X'
        Piece hatX = new PieceLetter(88, 21, true, 26);
        listP.Add(hatX);
        // Awkward copy pasta 25 : the letter '^Y'
        Piece hatY = new PieceLetter(89, 27, true, 42);
        listP.Add(hatY);
        // Awkward copy pasta 26 : the letter '^Z'
        Piece hatZ = new PieceLetter(90, 21, false, 38);
        listP.Add(hatZ);

        // Awkward copy pasta : the accented letters
        Piece hatÅ = new PieceLetter(197, 27, true, 46);
        // Most accented templates use d2 46, longer than any other template; the last two (30
        // non-isosceles 38, 24 isosceles 26) are still unique triples.
        listP.Add(hatÅ);
        Piece hatÄ = new PieceLetter(196, 21, true, 46);
        listP.Add(hatÄ);
        Piece hatÆ = new PieceLetter(198, 30, false, 38);
        listP.Add(hatÆ);
        Piece hatÖ = new PieceLetter(214, 24, true, 46);
        listP.Add(hatÖ);
        Piece hatØ = new PieceLetter(216, 24, true, 26);
        listP.Add(hatØ);

        // A new template must keep its triple distinct from all others. If two did clash,
        // detect_piece keeps the last match, so the template added later in this list would win.
        listP.Add(a);
        listP.Add(b);
        listP.Add(c);
        listP.Add(d);
        listP.Add(e);
        listP.Add(f);
        listP.Add(g);
        listP.Add(h);
        listP.Add(i);
        listP.Add(j);
        listP.Add(k);
        listP.Add(l);
        listP.Add(m);
        listP.Add(n);
        listP.Add(o);
        listP.Add(p);
        listP.Add(q);
        listP.Add(r);
        listP.Add(s);
        listP.Add(t);
        listP.Add(u);
        listP.Add(v);
        listP.Add(w);
        listP.Add(x);
        listP.Add(y);
        listP.Add(z);

        // Each call builds new template objects in a new list.
        return listP;
    }
}
