/*
 * Recognizes shape pieces as triangles of three touches. Each unordered triple of unused touches
 * is measured: its angles are sorted largest first, and its two shortest sides are kept. The
 * result is matched against the reference triangles the constructor loads for the current product
 * type, and the sign from getDeterminant separates a non-isosceles triangle from its mirror image.
 * Every measured triple is reported through callOnPieceRecognized, matched or not. Only a match
 * joins detectedPieces and marks its touches as used, and accepted pieces are capped at a third of
 * the touch count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Selbenix.M_Detection.Core
{
    /// <summary>
    /// Analyse piece setup on detection base.
    /// </summary>
    public class ShapePieceAnalyse : AbstractPieceAnalyse
    {
        /// <summary>
        /// Single tolerance for both angles in degrees and side lengths in millimetres: each
        /// measured value must lie within plus or minus 5 of the reference, bounds included.
        /// </summary>
        private static float RANGE_ERROR = 5.0f;
        #region Constructeur

        public ShapePieceAnalyse()
        {
            // Only the reference set of the current product type is loaded; any other value leaves
            // the list empty, so every triangle then keeps the id "-1".
            switch (GameManager.productType)
            {
                case NorvovelProductType.Animal:
                    // A right isosceles triangle with 30 mm legs has sides 30, 30 and about 42.4
                    // and angles 90, 45, 45; only the two shortest sides are compared, so the
                    // hypotenuse is checked only through the angles.
                    selbenixPieces.Add(new ShapePiece { id = "hen", angle1 = 90f, angle2 = 45f, angle3 = 45f, distanceControl1 = 30f, distanceControl2 = 30f, iso = true });
                    selbenixPieces.Add(new ShapePiece { id = "rabbit", angle1 = 60f, angle2 = 60f, angle3 = 60f, distanceControl1 = 30f, distanceControl2 = 30f, iso = true });
                    selbenixPieces.Add(new ShapePiece { id = "horse", angle1 = 90f, angle2 = 60f, angle3 = 30f, distanceControl1 = 30f, distanceControl2 = 51.5f, iso = false });
                    selbenixPieces.Add(new ShapePiece { id = "dog", angle1 = 105f, angle2 = 37.5f, angle3 = 37.5f, distanceControl1 = 30f, distanceControl2 = 30f, iso = true });
                    break;
                case NorvovelProductType.Emotion:
                    selbenixPieces.Add(new ShapePiece { id = "love", angle1 = 90f, angle2 = 45f, angle3 = 45f, distanceControl1 = 30f, distanceControl2 = 30f, iso = true });
                    selbenixPieces.Add(new ShapePiece { id = "happy", angle1 = 60f, angle2 = 60f, angle3 = 60f, distanceControl1 = 30f, distanceControl2 = 30f, iso = true });
                    selbenixPieces.Add(new ShapePiece { id = "anger", angle1 = 90f, angle2 = 60f, angle3 = 30f, distanceControl1 = 22.5f, distanceControl2 = 38f, iso = false });
                    // anger and fear share every measurement and differ only in the required
                    // determinant sign; anger comes first, so a negative determinant skips it and
                    // reaches fear.
                    selbenixPieces.Add(new ShapePiece { id = "fear", angle1 = 90f, angle2 = 60f, angle3 = 30f, distanceControl1 = 22.5f, distanceControl2 = 38f, iso = false, isDeterminantNegative = true });
                    selbenixPieces.Add(new ShapePiece { id = "sad", angle1 = 105f, angle2 = 37.5f, angle3 = 37.5f, distanceControl1 = 28f, distanceControl2 = 28f, iso = true });
                    selbenixPieces.Add(new ShapePiece { id = "calm", angle1 = 75f, angle2 = 52.5f, angle3 = 52.5f, distanceControl1 = 30f, distanceControl2 = 30f, iso = true });
                    break;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Ensure correspondance between angles aiming to fill the shapePiece's properties (id).
        /// </summary>
        /// <param name="_angle1">The angle of the B A C.</param>
        /// <param name="_angle2">The angle of the A B C.</param>
        /// <param name="_angle3">The angle of the A C B.</param>
        /// <param name="_distanceControl1">The first control distance.</param>
        /// <param name="_distanceControl2">The second control distance.</param>
        private ShapePiece constructPieceWithAnglesAndDistances(float _angle1, float _angle2, float _angle3,float _distanceControl1, float _distanceControl2, float _determinant)
        {
            // Id "-1" marks a triangle that matches no reference; the measured values are copied
            // in either way so listeners can inspect them.
            ShapePiece result = new ShapePiece { id = "-1", angle1 = _angle1, angle2 = _angle2, angle3 = _angle3 ,distanceControl1 = _distanceControl1,distanceControl2= _distanceControl2};


            // Entries are tried in insertion order and the first one that fits wins.
            foreach (ShapePiece p in selbenixPieces)
            {
                // because of the gap between the fingers and the stylus
                if (_angle1 <= p.angle1 + RANGE_ERROR && _angle1 >= p.angle1 - RANGE_ERROR &&
                    _angle2 <= p.angle2 + RANGE_ERROR && _angle2 >= p.angle2 - RANGE_ERROR &&
                    _angle3 <= p.angle3 + RANGE_ERROR && _angle3 >= p.angle3 - RANGE_ERROR &&
                    _distanceControl1 <= p.distanceControl1 + RANGE_ERROR && _distanceControl1 >= p.distanceControl1 - RANGE_ERROR &&
                    _distanceControl2 <= p.distanceControl2 + RANGE_ERROR && _distanceControl2 >= p.distanceControl2 - RANGE_ERROR)
                {
                    // Isosceles references accept either orientation, since tied side lengths
                    // leave the vertex order and hence the sign undetermined; others need the sign
                    // to agree, with zero counted as non-negative. Because && binds tighter than
                    // ||, the inner part reads as the two sign cases joined by or.
                    if (p.iso || (p.isDeterminantNegative && _determinant < 0 || !p.isDeterminantNegative && _determinant >= 0))
                    {
                        result.id = p.id;
                        result.iso = p.iso;
                        result.isDeterminantNegative = p.isDeterminantNegative;
                        break;
                    }
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// usedTouches and detectedPieces persist through the loops, so a touch claimed by one
        /// piece excludes every later triple that contains it.
        /// </summary>
        protected override void fillDetectedPieces()
        {
            List<float> sideLengths = new List<float>(3);
            List<float> angles = new List<float>(3);

            List<Touch> returnDetectionTouches = new List<Touch>();

            int nbActualTouches = detectedTouches.Count();
            // construct triangles
            for (int i = 0; i < nbActualTouches; ++i)
            {
                Touch t1 = detectedTouches.ElementAt(i);
                // j starts after i and k after j, so each unordered triple is visited exactly
                // once; 6 touches give 6·5·4/6 = 20 triples.
                for (int j = i + 1; j < nbActualTouches; ++j)
                {
                    Touch t2 = detectedTouches.ElementAt(j);
                    for (int k = j + 1; k < nbActualTouches; ++k)
                    { 
                        Touch t3 = detectedTouches.ElementAt(k);
                        // Checked per triple rather than per touch because a match found in an
                        // earlier inner iteration may have just claimed t1 or t2.
                        if (!usedTouches.Contains(t1) && !usedTouches.Contains(t2) && !usedTouches.Contains(t3))
                        {
                            // Side lengths use millimetre coordinates so they can be compared with
                            // the reference distances; angles and the determinant come from raw
                            // positions, and only the determinant's sign is used.
                            float d1 = Vector2.Distance(t1.position.getPointDimensionsInMm(), t2.position.getPointDimensionsInMm());
                            float d2 = Vector2.Distance(t1.position.getPointDimensionsInMm(), t3.position.getPointDimensionsInMm());
                            float d3 = Vector2.Distance(t2.position.getPointDimensionsInMm(), t3.position.getPointDimensionsInMm());
                            // keep the sides that are not 0
                            if (!Mathf.Approximately(d1, 0)) { sideLengths.Add(d1); }
                            // Zero-length sides come from coincident touches and are dropped, so
                            // fewer than three sides may remain.
                            if (!Mathf.Approximately(d2, 0)) { sideLengths.Add(d2); }
                            if (!Mathf.Approximately(d3, 0)) { sideLengths.Add(d3); }
                            // get angles
                            angles.Add(Vector2.Angle(t1.position - t2.position, t1.position - t3.position));
                            // Each angle is measured at one vertex between the vectors to the
                            // other two.
                            angles.Add(Vector2.Angle(t2.position - t1.position, t2.position - t3.position));
                            angles.Add(Vector2.Angle(t3.position - t1.position, t3.position - t2.position));
                            // Ascending sides and descending angles give a labeling independent of
                            // touch order: angle1 is the largest angle and the two control
                            // distances are the two shortest sides.
                            sideLengths.Sort();
                            angles.Sort();
                            angles.Reverse();
                            float determinant = getDeterminant(t1.position, t2.position, t3.position);
                            // Guards the indexing of sideLengths[1]; three coincident touches
                            // leave no sides and are skipped without a report.
                            if (sideLengths.Count >= 2)
                            {

                                ShapePiece piece = constructPieceWithAnglesAndDistances(angles[0], angles[1], angles[2],sideLengths[0],sideLengths[1], determinant);
                                piece.setPieceTouches(t1, t2, t3);
                                piece.alpha = DetectionUtility.getAlpha(piece);

                                // A match is kept only if it is new and fewer than nbActualTouches
                                // / 3 pieces exist; with integer division 7 touches allow at most
                                // 2 pieces, and fewer than 3 touches allow none.
                                if (!piece.id.isEqual("-1") && !detectedPieces.Contains(piece) && detectedPieces.Count < nbActualTouches / 3)
                                {
                                    detectedPieces.Add(piece);
                                    usedTouches.Add(t1);
                                    usedTouches.Add(t2);
                                    usedTouches.Add(t3);
                                }

                                returnDetectionTouches.Add(t1);
                                returnDetectionTouches.Add(t2);
                                returnDetectionTouches.Add(t3);
                                // Listeners hear about every measured triangle, including
                                // unmatched ones with id "-1" and matches refused by the check
                                // above.
                                callOnPieceRecognized(returnDetectionTouches, piece, typeof(ShapePiece));
                            }

                            // reset vars
                            sideLengths.Clear();
                            // The lists are reused across iterations and cleared whether or not a
                            // piece was built, so the next triple starts empty.
                            angles.Clear();
                            returnDetectionTouches.Clear();
                        }
                    }
                }
            }
        }

        #region calcul du déterminant

        /// <summary>
        /// Pairs a side's length with its two endpoints followed by the opposite vertex, so sorting
        /// by length also picks a vertex order.
        /// </summary>
        struct Combination
        {
            public float distance;
            public Vector2[] points;
        }
        /// <summary>
        /// Calcul le déterminant de trois points dans le repère orthonormé du coin supérieur gauche (environment)
        /// </summary>
        /// <param name="_ptA">Premier point du triangle</param>
        /// <param name="_ptB">Second point du triangle</param>
        /// <param name="_ptC">Troisième point du triangle</param>
        protected float getDeterminant(Vector2 _ptA, Vector2 _ptB, Vector2 _ptC)
        {
            // définition des combinaisons possibles pour les 3 vecteurs du triangle
            Combination combA = new Combination { distance = Vector2.Distance(_ptA, _ptB), points = new Vector2[] { _ptA, _ptB, _ptC } };
            Combination combB = new Combination { distance = Vector2.Distance(_ptB, _ptC), points = new Vector2[] { _ptB, _ptC, _ptA } };
            Combination combC = new Combination { distance = Vector2.Distance(_ptA, _ptC), points = new Vector2[] { _ptA, _ptC, _ptB } };
            // Tri des combinaisons en fonctions des distances entre les points
            List<Combination> list = new List<Combination>() { combA, combB, combC };
            // After sorting, list[1] is the median side: its endpoints come first and the vertex
            // opposite it last.
            list.Sort((Combination x, Combination y) => x.distance.CompareTo(y.distance));
            // Selection de la combinaison médiane
            Vector2[] pts = list[1].points;
            // Ordonnancement des points selon leur distance au troisième point
            if (Vector2.Distance(pts[0], pts[2]) > Vector2.Distance(pts[1], pts[2]))
            {
                // The swap puts first the endpoint nearer the opposite vertex, the corner between
                // the shortest and median sides, so the 2D cross product below has a sign fixed by
                // the shape, not by touch order. Example: (0,0), (40,0), (0,30) gives median side
                // 40, no swap and 40·30 = 1200; mirroring to (0,-30) gives -1200.
                Vector2 buff = pts[0];
                pts[0] = pts[1];
                pts[1] = buff;
            }
            // Calcul du déterminant
            return (pts[1].x - pts[0].x) * (pts[2].y - pts[0].y) - (pts[1].y - pts[0].y) * (pts[2].x - pts[0].x);
        }
        #endregion
    }
}
