/*
 * Recognises animal pieces from the raw touches of one frame by trying every group of three
 * touches as a triangle. The constructor precomputes index triples for 1 to 10 touches and builds
 * ±5° angle windows from the four template pieces. Each DetectPieces call first clears the
 * previous frame's touches and results, then copies the new touches. CalculateAngles sorts each
 * triangle's angles largest first and uses the largest angle to pick one candidate animal. The
 * candidate is accepted only if all three angles fall inside its windows and none of its fingers
 * belongs to a piece already accepted.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Classe qui s'occcupe de l'analyse des pièces animaux et de la recherche des points adéquats dans une liste de points pour former une pièce  
/// </summary>
public class AnalyseAnimals : Analyse {

    /// 
    /// Liste des pièces à trouver
    ///
    private Dictionary<string, piece_infos> selbenixPiecesInfos;

    /// 
    /// Liste des combinaisons de trois points possibles suivant le nombre d'inputs touché
    ///
    private Dictionary<int, List<int[]>> comb_of_three = new Dictionary<int, List<int[]>>();

    /// <summary>
    /// Touch count of the current frame; it selects which entry of comb_of_three is iterated.
    /// </summary>
    private int nbTouchs;
    public int manualNbTouchs;

    public bool randomize = false;

    /// 
    /// Liste des doigts actuellement reposés
    ///
    private List<Touch> touchs = new List<Touch>();

    /// <summary>
    /// The template list from the constructor, read by index 0 to 3 as dog, horse, chicken and
    /// rabbit; detections are built as copies of these entries, so the templates themselves never
    /// receive touch points.
    /// </summary>
    private List<Piece> m_piecesNorvovel;

    private PieceAnimals m_pieceTemp;

    /// <summary>
    /// Pieces accepted so far this frame, in acceptance order; CheckIfPieceSharesTouch reads it, so
    /// a piece accepted earlier claims its fingers for the rest of the frame.
    /// </summary>
    private List<Piece> piecesFound = new List<Piece>();

    /// <summary>
    /// listP must hold at least four pieces with distinct AnimalName values: fewer than four throws
    /// on indexing, and a repeated name makes Dictionary.Add throw.
    /// </summary>
    public AnalyseAnimals(List<Piece> listP)
        :base()
    {
        GenerateThreeCombs();
        GenerateSelbenixPiecesInfos(listP);
    }

    private void GenerateSelbenixPiecesInfos(List<Piece> listP)
    {
        // Each angle gets a closed window of ±5° around the template value; for the horse (90, 60,
        // 30) that is 85–95, 55–65 and 25–35. The windows are compared with the measured angles
        // sorted largest first, so each template's angle_1 to angle_3 must also be given largest
        // first.
        selbenixPiecesInfos = new Dictionary<string, piece_infos>();
        m_piecesNorvovel = listP;
        piece_infos dogInfos;
        piece_infos horseInfos;
        piece_infos chickenInfos;
        piece_infos rabbitInfos;
        // new tolerance in deg
        double TOLERANCE_ANGLE = 5.0;

        // set bounds for the dog
        dogInfos.a1_min = listP[0].angle_1 - TOLERANCE_ANGLE;
        dogInfos.a1_max = listP[0].angle_1 + TOLERANCE_ANGLE;
        dogInfos.a2_min = listP[0].angle_2 - TOLERANCE_ANGLE;
        dogInfos.a2_max = listP[0].angle_2 + TOLERANCE_ANGLE;
        dogInfos.a3_min = listP[0].angle_3 - TOLERANCE_ANGLE;
        dogInfos.a3_max = listP[0].angle_3 + TOLERANCE_ANGLE;

        // set bounds for the horse
        horseInfos.a1_min = listP[1].angle_1 - TOLERANCE_ANGLE;
        horseInfos.a1_max = listP[1].angle_1 + TOLERANCE_ANGLE;
        horseInfos.a2_min = listP[1].angle_2 - TOLERANCE_ANGLE;
        horseInfos.a2_max = listP[1].angle_2 + TOLERANCE_ANGLE;
        horseInfos.a3_min = listP[1].angle_3 - TOLERANCE_ANGLE;
        horseInfos.a3_max = listP[1].angle_3 + TOLERANCE_ANGLE;

        // set bounds for the cicken
        chickenInfos.a1_min = listP[2].angle_1 - TOLERANCE_ANGLE;
        chickenInfos.a1_max = listP[2].angle_1 + TOLERANCE_ANGLE;
        chickenInfos.a2_min = listP[2].angle_2 - TOLERANCE_ANGLE;
        chickenInfos.a2_max = listP[2].angle_2 + TOLERANCE_ANGLE;
        chickenInfos.a3_min = listP[2].angle_3 - TOLERANCE_ANGLE;
        chickenInfos.a3_max = listP[2].angle_3 + TOLERANCE_ANGLE;

        // set bounds for the rabbit
        rabbitInfos.a1_min = listP[3].angle_1 - TOLERANCE_ANGLE;
        rabbitInfos.a1_max = listP[3].angle_1 + TOLERANCE_ANGLE;
        rabbitInfos.a2_min = listP[3].angle_2 - TOLERANCE_ANGLE;
        rabbitInfos.a2_max = listP[3].angle_2 + TOLERANCE_ANGLE;
        rabbitInfos.a3_min = listP[3].angle_3 - TOLERANCE_ANGLE;
        rabbitInfos.a3_max = listP[3].angle_3 + TOLERANCE_ANGLE;

        // Keys are the templates' AnimalName values, while CalculateAngles looks them up by the
        // fixed names rabbit, chicken, horse and dog, so a template with any other name is never
        // tested.
        selbenixPiecesInfos.Add(listP[0].AnimalName, dogInfos);
        selbenixPiecesInfos.Add(listP[1].AnimalName, horseInfos);
        selbenixPiecesInfos.Add(listP[2].AnimalName, chickenInfos);
        selbenixPiecesInfos.Add(listP[3].AnimalName, rabbitInfos);
    }

    /// <summary>
    /// Clears the caller's list and fills it with the detected pieces, so the caller's list keeps
    /// this frame's results even after DetectPieces clears its internal list on the next call.
    /// </summary>
    public override void analyseTouchsAnimals(Touch[] inputs, ref List<Piece> pieces_trouves)
    {
        pieces_trouves.Clear();

        pieces_trouves.AddRange(DetectPieces(inputs));
    }

    /// <summary>
    /// Fonction appelée dans le cas des pièces Animaux, les pièces posées sont détectées et renvoyées 
    /// </summary>
    /// <param name="ptTouchs">Input.touches donné par unity</param>
    /// <returns>La liste des pièces trouvées ( vide si aucune pièce n'est posée )</returns>
    public List<Piece> DetectPieces(Touch[] ptTouchs)
    {
        // we clear the input list from last frame
        ClearInputs();
        piecesFound.Clear();
        // we copy the current touches
        GetInputsPosition(ptTouchs);

        CalculateAngles();

        // This is the same internal list instance that the next call clears; a caller that keeps
        // it must copy it.
        return piecesFound;
    }

    /// <summary>
    /// Fonction copiant les touches en entrée et comptant le nombre de doigts
    /// </summary>
    /// <param name="ptTouchs">nombre de doigts et leurs position</param>
    private void GetInputsPosition(Touch[] ptTouchs)
    {
        // Appends every touch to touchs, which ClearInputs has just emptied; the index order here
        // is the order in which triangles are later tried.
        nbTouchs = ptTouchs.Length;

        for (int i = 0; i < nbTouchs; i++)
        {
            touchs.Add(ptTouchs[i]);
        }
    }

    /// <summary>
    /// Fonction calculant les angles sur un même triangle en fonction de la position de doigts touchant l'écran
    /// </summary>
    /// <param name="a">Premier doigt</param>
    /// <param name="b">Deuxième doigt </param>
    /// <param name="c">Troisème doigt</param>
    /// <returns>Liste d'angles du triangle</returns>
    private List<float> GetAngles(Vector2 a, Vector2 b, Vector2 c)
    {
        List<float> listAngles = new List<float>();
        // Vector2.Angle gives the unsigned angle in degrees between two vectors, so each line is
        // the interior angle at one vertex, and the three add up to 180 for any non-degenerate
        // triangle.
        float a1 = Vector2.Angle(a - b, a - c);
        float a2 = Vector2.Angle(b - a, b - c);
        float a3 = Vector2.Angle(c - b, c - a);
        listAngles.Add(a1);
        listAngles.Add(a2);
        listAngles.Add(a3);
        // Sorted ascending then reversed, so index 0 holds the largest angle: a right isosceles
        // triangle yields 90, 45, 45.
        listAngles.Sort(delegate (float x, float y) {
            return x.CompareTo(y);
        });

        listAngles.Reverse();

        return listAngles;
    }

    /// <summary>
    /// Methode de verification de si la pièce trouvée partage un de ses point avec une pièce précédemment trouvée.
    /// </summary>
    /// <param name="ptA">point A de la pièce courante </param>
    /// <param name="ptB">point B de la pièce courante</param>
    /// <param name="ptC">point C de la pièce courante</param>
    /// <returns>True si un des points est déjà utilisé par une pièce trouvée</returns>
    private bool CheckIfPieceSharesTouch(Touch ptA, Touch ptB, Touch ptC)
    {
        // The foreach casts each found piece to PieceAnimals, which holds because CalculateAngles
        // only adds PieceAnimals. Comparing by fingerId means a single finger in common is enough
        // to reject the new triangle.
        foreach (PieceAnimals otherPiece in piecesFound)
        {
            if (otherPiece.ptAAnimal.fingerId == ptA.fingerId || otherPiece.ptAAnimal.fingerId == ptB.fingerId || otherPiece.ptAAnimal.fingerId == ptC.fingerId)
                return true;
            if (otherPiece.ptBAnimal.fingerId == ptA.fingerId || otherPiece.ptBAnimal.fingerId == ptB.fingerId || otherPiece.ptBAnimal.fingerId == ptC.fingerId)
                return true;
            if (otherPiece.ptCAnimal.fingerId == ptA.fingerId || otherPiece.ptCAnimal.fingerId == ptB.fingerId || otherPiece.ptCAnimal.fingerId == ptC.fingerId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Calcul le valeur des trois angles formés par notre triangle puis les compares avec les angles de pièces
    /// si une pièces et détecté alors le triangle ainsi que les options selectionées sont ajoutées à la liste des retours
    /// </summary>
    private void CalculateAngles()
    {
        // With no touches nothing is tested and piecesFound stays empty.
        if (nbTouchs == 0)
            return;

        List<int[]> triples;
        // Only counts 1 to 10 have entries; for one or two touches the list is empty so no
        // triangle is tried, and a count above ten has no entry, so none is tried either.
        if (!comb_of_three.TryGetValue(nbTouchs, out triples))
            return;

        // Triples come in lexicographic index order and acceptance is greedy: when two valid
        // triangles share a finger, the one whose indices come first wins and the other is
        // dropped.
        foreach (int[] t in triples)
        {
            List<float> listAngles = GetAngles(touchs[t[0]].position, touchs[t[1]].position, touchs[t[2]].position);
            piece_infos p_infos;

            // The largest angle only chooses which animal to test; the window check still decides.
            // An equilateral-like triangle has a largest angle of at least 60, so this branch
            // covers 60 to 75, but only up to 65 passes the rabbit window.
            if (listAngles[0] < 75)
            {
                // it's the rabbit
                selbenixPiecesInfos.TryGetValue("rabbit", out p_infos);
                if (listAngles[0] >= p_infos.a1_min && listAngles[0] <= p_infos.a1_max &&
                    listAngles[1] >= p_infos.a2_min && listAngles[1] <= p_infos.a2_max &&
                    listAngles[2] >= p_infos.a3_min && listAngles[2] <= p_infos.a3_max &&
                    !CheckIfPieceSharesTouch(touchs[t[0]], touchs[t[1]], touchs[t[2]]))
                {
                    // A fresh copy of the rabbit template (index 3) is made per detection so each
                    // found piece carries its own three touches.
                    m_pieceTemp = new PieceAnimals(m_piecesNorvovel[3]);
                    m_pieceTemp.setPointsAnimal(touchs[t[0]], touchs[t[1]], touchs[t[2]]);
                    piecesFound.Add(m_pieceTemp);
                }
            }
            else if (listAngles[0] >= 75 && listAngles[0] < 97.5)
            {
                // Horse and chicken both have a 90° largest angle, so they are told apart by the
                // gap between the two smaller angles: 45 − 45 = 0 gives chicken, 60 − 30 = 30
                // gives horse.
                if (listAngles[1] - listAngles[2] <= 15)
                {
                    // it's the chicken
                    selbenixPiecesInfos.TryGetValue("chicken", out p_infos);
                    if (listAngles[0] >= p_infos.a1_min && listAngles[0] <= p_infos.a1_max &&
                        listAngles[1] >= p_infos.a2_min && listAngles[1] <= p_infos.a2_max &&
                        listAngles[2] >= p_infos.a3_min && listAngles[2] <= p_infos.a3_max &&
                        !CheckIfPieceSharesTouch(touchs[t[0]], touchs[t[1]], touchs[t[2]]))
                    {
                        m_pieceTemp = new PieceAnimals(m_piecesNorvovel[2]);
                        m_pieceTemp.setPointsAnimal(touchs[t[0]], touchs[t[1]], touchs[t[2]]);
                        piecesFound.Add(m_pieceTemp);
                    }
                }
                else
                {
                    // it's the horse
                    selbenixPiecesInfos.TryGetValue("horse", out p_infos);
                    if (listAngles[0] >= p_infos.a1_min && listAngles[0] <= p_infos.a1_max &&
                        listAngles[1] >= p_infos.a2_min && listAngles[1] <= p_infos.a2_max &&
                        listAngles[2] >= p_infos.a3_min && listAngles[2] <= p_infos.a3_max &&
                        !CheckIfPieceSharesTouch(touchs[t[0]], touchs[t[1]], touchs[t[2]]))
                    {
                        m_pieceTemp = new PieceAnimals(m_piecesNorvovel[1]);
                        m_pieceTemp.setPointsAnimal(touchs[t[0]], touchs[t[1]], touchs[t[2]]);
                        piecesFound.Add(m_pieceTemp);
                    }
                }
            }
            else
            {
                // it's the dog
                selbenixPiecesInfos.TryGetValue("dog", out p_infos);
                // Reached when the largest angle is 97.5 or more; the dog window then requires 100
                // to 110 for it and 32.5 to 42.5 for each of the other two.
                if (listAngles[0] >= p_infos.a1_min && listAngles[0] <= p_infos.a1_max &&
                    listAngles[1] >= p_infos.a2_min && listAngles[1] <= p_infos.a2_max &&
                    listAngles[2] >= p_infos.a3_min && listAngles[2] <= p_infos.a3_max &&
                    !CheckIfPieceSharesTouch(touchs[t[0]], touchs[t[1]], touchs[t[2]]))
                {
                    m_pieceTemp = new PieceAnimals(m_piecesNorvovel[0]);
                    m_pieceTemp.setPointsAnimal(touchs[t[0]], touchs[t[1]], touchs[t[2]]);
                    piecesFound.Add(m_pieceTemp);
                }
            }
        }
    }

    /// <summary>
    /// Génére toutes les possibitlités de combinaisons de trois pour chaque nombre de Touchs possible 
    /// </summary>
    private void GenerateThreeCombs()
    {
        // Builds every ascending triple of indices below i; for i = 4 that is (0,1,2), (0,1,3),
        // (0,2,3), (1,2,3), and for i = 10 it is 120 triples. Counts below three get an empty list
        // because the outer loop never runs.
        for (int i = 1; i <= 10; i++)
        {
            List<int[]> list = new List<int[]>();
            for (int p = 0; p <= i - 3; p++)
            {
                for (int u = p + 1; u <= i - 2; u++)
                {
                    for (int c = u + 1; c <= i - 1; c++)
                    {
                        int[] array = new int[3];
                        array[0] = p;
                        array[1] = u;
                        array[2] = c;
                        list.Add(array);
                    }
                }
            }
            comb_of_three.Add(i, list);
        }
    }

    /// <summary>
    ///  Vide la liste d'inputs
    /// </summary>
    private void ClearInputs()
    {
        touchs.Clear();
    }

    /// <summary>
    /// Animal mode reads only animals; the other analyse entry points just log and leave their
    /// arguments unchanged.
    /// </summary>
    public override void analyseTouchsLetters(Touch[] input, List<Piece> pieces_selbenix, ref Piece p)
    {
        Debug.Log("Error: You are in Animal Mode but trying to read a Letter");
    }

    public override void analyseTouchsShapes(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        Debug.Log("Error: You are in Animal Mode but trying to read a Shape");
    }

    public override void analyseTouchsNumbers(ref List<Piece> pieces_trouves_prec, Touch[] input, ref List<Piece> pieces_trouves, List<Piece> pieces_selbenix)
    {
        Debug.Log("Error: You are in Animal Mode but trying to read a Number");
    }

}
