/*
 * Holds one reading of a number piece: NumberPieceAnalyse measures rho, theta, dBase and alpha
 * from the touches and copies id and beta from the matching reference entry, and this class maps
 * the id to a display color and beta to a correction angle.
 */
using Selbenix.M_Detection.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.M_Detection
{
    /// <summary>
    /// Store results of a piece analysis on NumberPieces (physical representation).
    /// </summary>
    public class NumberPiece : AbstractPiece
    {
        /// <summary>
        /// rho is the millimetre distance from the base's midpoint to the third touch and theta its
        /// angle relative to the base, the two values matched against references; beta comes from
        /// the matched entry and dBase is the measured base length.
        /// </summary>
        public float rho;
        public float theta;
        public float beta;
        public float dBase;
        #region Accesseurs
        /// <summary>
        /// Color assoc to this num piece
        /// </summary>
        public override Color color
        {
            get
            {
                // Fallback for any id outside 0 to 9, such as the unmatched "-1"; components are
                // 0-255 values scaled to Unity's 0-1 range.
                var result = new Color(191f / 255f, 208f / 255f, 225f / 255f);
                switch (id)
                {
                    case "0":
                        result = new Color(255f / 255f, 161f / 255f, 18f / 255f);
                        break;
                    case "1":
                        result = new Color(168f / 255f, 217f / 255f, 0f);
                        break;
                    case "2":
                        result = new Color(255f / 255f, 92f / 255f, 70f / 255f);
                        break;
                    case "3":
                        result = new Color(255f / 255f, 233f / 255f, 73f / 255f);
                        break;
                    case "4":
                        result = new Color(74f / 255f, 114f / 255f, 186f / 255f);
                        break;
                    case "5":
                        result = new Color(240f / 255f, 39f / 255f, 93f / 255f);
                        break;
                    case "6":
                        result = new Color(251f / 255f, 200f / 255f, 0f);
                        break;
                    case "7":
                        result = new Color(0f, 201f / 255f, 221f / 255f);
                        break;
                    case "8":
                        result = new Color(225f / 255f, 100f / 255f, 172f / 255f);
                        break;
                    case "9":
                        result = new Color(0f, 188f / 255f, 154f / 255f);
                        break;
                }
                return result;
            }
        }

        private HashSet<string> _symmetricalPieces;
        protected override HashSet<string> symmetricalPieces
        {
            get
            {
                // Built on first access and reused for the life of the instance.
                if (_symmetricalPieces == null)
                {
                    _symmetricalPieces = new HashSet<string> { "0", "8" };
                }
                return _symmetricalPieces;
            }
        }

        public override float correctionAngle
        {
            get
            {
                // Example: id "1" has beta 216, giving 144; beta 0 gives 360 rather than 0.
                return 360 - beta;
            }
        }
        #endregion


    }
}
