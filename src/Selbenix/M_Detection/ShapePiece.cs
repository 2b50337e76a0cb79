/*
 * Holds one reading of a shape piece as ShapePieceAnalyse fills it: the triangle's angles in
 * descending order and its two shortest sides, plus the iso flag and required determinant sign
 * copied from the matched reference. Colors are chosen by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.M_Detection
{
    /// <summary>
    /// Store results of a piece analysis on ShapePieces (physical representation).
    /// </summary>
    public class ShapePiece : AbstractPiece
    {
        public float angle1;
        public float angle2;
        public float angle3;
        public float distanceControl1;
        public float distanceControl2;
        /// <summary>
        /// Separates mirror-image references with identical measurements; consulted only when iso
        /// is false.
        /// </summary>
        public bool isDeterminantNegative;

        #region Accesseurs
        /// <summary>
        /// Shape pieces have no reading direction: none is symmetrical and none needs a correction
        /// </summary>
        protected override HashSet<string> symmetricalPieces
        {
            // A new empty set is created on every access.
            get { return new HashSet<string>(); }
        }

        public override float correctionAngle
        {
            get { return 0f; }
        }

        /// <summary>
        /// Color assoc to this shape piece
        /// </summary>
        public override Color color
        {
            get
            {
                Color result = new Color(191f / 255f, 208f / 255f, 225f / 255f);
                // Ids are lowered first, so matching is case-insensitive; hen and love, rabbit and
                // happy, horse and anger, dog and fear each share a color, sad and calm have their
                // own, and anything else, including "-1", keeps the fallback.
                switch (id.ToLower())
                {
                    case "hen":
                    case "love":
                        result = new Color(23f / 255f, 100f / 255f, 227f / 255f);
                        break;
                    case "rabbit":
                    case "happy":
                        result = new Color(224f / 255f, 0, 4f / 255f);
                        break;
                    case "horse":
                    case "anger":
                        result = new Color(249f / 255f, 200f / 255f, 51f / 255f);
                        break;
                    case "dog":
                    case "fear":
                        result = new Color(242f / 255f, 160f / 255f, 51f / 255f);
                        break;
                    case "sad":
                        result = new Color(147f / 255f, 70f / 255f, 210f / 255f);
                        break;
                    case "calm":
                        result = new Color(56f / 255f, 196f / 255f, 0f);
                        break;
                }
                return result;
            }
        }
        #endregion
    }
}
