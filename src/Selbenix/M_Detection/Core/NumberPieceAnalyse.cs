using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Selbenix.M_Detection.Core
{
    /// <summary>
    /// Analyse piece setup on detection base.
    /// </summary>
    public class NumberPieceAnalyse : AbstractPieceAnalyse
    {

        #region Member variables
        // number piece specifications
        // the dimension of the "base" that the id pieces and the game piece must face
        // also called dBase
        private const float BASE_SIZE = 26.0f;
        // must be defined according to the thickness of the stylus
        private const float BASE_SIZE_TOLERANCE = 2.2f;
        // the angle difference between the game piece and a 2 by 4 #id piece
        // id map between 0 and 360
        private const float VALEUR_TOLERANCE_THETA = 4.5f;
        // the distance between the #id piece and the game piece center
        // also called rho
        private const float VALEUR_TOLERANCE_RHO = 2f;

        private const float MIN_RHO = 32f;
        private const float MAX_RHO = 48f;
        private const float MIN_THETA = 67.5f;
        private const float MAX_THETA = 112.5f;
        #endregion


        #region Constructeur

        public NumberPieceAnalyse()
        {
            selbenixPieces.Add(new NumberPiece { id = "0", rho = 34, theta = 90, beta = 0 });
            selbenixPieces.Add(new NumberPiece { id = "1", rho = 34, theta = 72, beta = 216 });
            selbenixPieces.Add(new NumberPiece { id = "2", rho = 42, theta = 108, beta = 0 });
            selbenixPieces.Add(new NumberPiece { id = "3", rho = 38, theta = 99, beta = 350 });
            selbenixPieces.Add(new NumberPiece { id = "4", rho = 34, theta = 108, beta = 325 });
            selbenixPieces.Add(new NumberPiece { id = "5", rho = 42, theta = 90, beta = 180 });
            selbenixPieces.Add(new NumberPiece { id = "6", rho = 46, theta = 81, beta = 2 });
            selbenixPieces.Add(new NumberPiece { id = "7", rho = 42, theta = 72, beta = 187 });
            selbenixPieces.Add(new NumberPiece { id = "8", rho = 38, theta = 81, beta = 0 });
            selbenixPieces.Add(new NumberPiece { id = "9", rho = 46, theta = 99, beta = 159 });
        }
        #endregion

        protected override void fillDetectedPieces()
        {
            Vector2 ptA, ptB;
            Touch tA, tB;
            List<Touch> returnDetectionTouches = new List<Touch>();

            int nbActualTouches = detectedTouches.Count();
            // construct pairs
            for (int i = 0; i < nbActualTouches - 1; ++i)
            {
                Touch t1 = detectedTouches.ElementAt(i);
                for (int j = i + 1; j < nbActualTouches; ++j)
                {
                    // get the two points closer
                    Touch t2 = detectedTouches.ElementAt(j);
                    float distance = Vector2.Distance(t1.position.getPointDimensionsInMm(), t2.position.getPointDimensionsInMm());
                    if (distance < BASE_SIZE + BASE_SIZE_TOLERANCE && distance > BASE_SIZE - BASE_SIZE_TOLERANCE)
                    {
                        // ensure that A is at left and B at right
                        if (t1.position.getPointDimensionsInMm().x < t2.position.getPointDimensionsInMm().x)
                        {
                            ptA = t1.position.getPointDimensionsInMm();
                            ptB = t2.position.getPointDimensionsInMm();
                            tA = t1;
                            tB = t2;
                        }
                        else
                        {
                            ptA = t2.position.getPointDimensionsInMm();
                            ptB = t1.position.getPointDimensionsInMm();
                            tA = t2;
                            tB = t1;
                        }
                        // search O
                        for (int k = 0; k < nbActualTouches; ++k)
                        {
                            Touch t = detectedTouches.ElementAt(k);
                            if (t.position.getPointDimensionsInMm() != ptA && t.position.getPointDimensionsInMm() != ptB &&
                                !usedTouches.Contains(t1) && !usedTouches.Contains(t2) && !usedTouches.Contains(t))
                            {
                                // get the tiny circle
                                Vector2 ptTinyCircle = t.position.getPointDimensionsInMm();
                                // Get data for the number
                                Vector2 center = DetectionUtility.getCenter(ptA, ptB);
                                float rho = Vector2.Distance(center, ptTinyCircle);
                                float theta = DetectionUtility.getTheta(center, ptB, ptTinyCircle);
                                float dBase = Vector2.Distance(ptA, ptB);

                                float alpha = DetectionUtility.getAlpha(ptA, ptB, ptTinyCircle);

                                // construct a piece
                                NumberPiece piece = constructPieceWithAngles(rho, theta, dBase, alpha);
                                piece.setPieceTouches(tA, tB, t);

                                if (!piece.id.isEqual("-1") && !detectedPieces.Contains(piece) && detectedPieces.Count < nbActualTouches / 3)
                                {
                                    detectedPieces.Add(piece);
                                    usedTouches.Add(t1);
                                    usedTouches.Add(t2);
                                    usedTouches.Add(t);
                                }

                                returnDetectionTouches.Add(t1);
                                returnDetectionTouches.Add(t2);
                                returnDetectionTouches.Add(t);
                                callOnPieceRecognized(returnDetectionTouches, piece, typeof(NumberPiece));
                                returnDetectionTouches.Clear();
                            }
                        }

                    }
                }
            }
        }

        #region Private methods
        /// <summary>
        /// Ensure correspondance between angles aiming to fill the numPiece's properties (id).
        /// </summary>
        /// <param name="_rho">Distance between the base center and the tiny circle.</param>
        /// <param name="_theta">Angle of the tiny circle relative to the base.</param>
        private NumberPiece constructPieceWithAngles(float _rho, float _theta, float _dBase, float _alpha)
        {
            NumberPiece result = new NumberPiece { id = "-1", rho = _rho, theta = _theta, beta = 0, dBase = _dBase, alpha = _alpha };

            foreach (NumberPiece p in selbenixPieces)
            {
                // because of the gap between the fingers and the stylus
                if (Mathf.Abs(_rho - p.rho) < VALEUR_TOLERANCE_RHO &&
                    Mathf.Abs(_theta - p.theta) < VALEUR_TOLERANCE_THETA)
                {
                    result.id = p.id;
                    result.beta = p.beta;
                    break;
                }
            }

            return result;
        }
        #endregion

    }
}
