/*
 * Central palette for the UI. Each colour is a read-only static Color property backed by a private
 * static field, built once from 0–255 channel values divided by 255. Hex string constants repeat
 * some of the same colours. Color is a struct, so callers get copies and cannot change the shared
 * values through these properties.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy
{
    public static class ColorLibrary
    {

        /// <summary>
        /// Hex forms of the Montessori vowel and consonant colours; they match the channel values
        /// of the Color fields below.
        /// </summary>
        public const string COLOR_MONTESSORI_VOWEL_DEFAULT = "#E82118";
        public const string COLOR_MONTESSORI_CONSONANT_DEFAULT = "#3A6AC0";

        /// <summary>
        /// The LORRENIX blue and green constants match their Color fields; the KK constant differs from
        /// _blueRalsavioKKDefaultColor, which holds 189, 220, 251.
        /// </summary>
        public const string COLOR_RALSAVIO_BLUE_LORRENIX_DEFAULT = "#2E9FDE";
        public const string COLOR_RALSAVIO_BLUE_KK_DEFAULT = "#0067c6";
        public const string COLOR_RALSAVIO_GREEN_DEFAULT = "#3C992E";
        public const string COLOR_RALSAVIO_BLACK_DEFAULT = "#000000";


        public static Color activeCardColor
        {
            get { return _activeCardColor; }
        }

        public static Color wrongCardColor
        {
            get { return _wrongCardColor; }
        }

        public static Color lockedCardColor
        {
            get { return _lockedCardColor; }
        }

        
        public static Color activityCurrentNameColor
        {
            get { return _activityCurrentNameColor; }
        }


        public static Color activityDoneNameColor
        {
            get { return _activityDoneNameColor; }
        }

        public static Color activityNotDoneNameColor
        {
            get { return _activityNotDoneNameColor; }
        }


        public static Color vowelMontessoriDefaultColor
        {
            get { return _vowelMontessoriDefaultColor; }
        }

        public static Color consonantMontessoriDefaultColor
        {
            get { return _consonantMontessoriDefaultColor; }
        }
        
        public static Color blueRalsavioDefaultColor
        {
            get { return _blueRalsavioDefaultColor; }
        }
        public static Color greenRalsavioDefaultColor
        {
            get { return _greenRalsavioDefaultColor; }
        }
        public static Color blackRalsavioDefaultColor
        {
            get { return _blackRalsavioDefaultColor; }
        }
        public static Color greyRalsavioDefaultColor
        {
            get { return _greyRalsavioDefaultColor; }
        }
        public static Color darkGreyRalsavioDefaultColor
        {
            get { return _darkGreyRalsavioDefaultColor; }
        }
        public static Color blueRalsavioKKDefaultColor
        {
            get { return _blueRalsavioKKDefaultColor; }
        }
        #region private_variables
        /// <summary>
        /// Dividing by 255 maps byte channels into Unity's 0–1 range; the f suffix keeps the
        /// division in floating point, and the three-argument constructor leaves alpha at 1.
        /// </summary>
        private static Color _activeCardColor = new Color(202f / 255, 230f / 255, 1); // light blue
        private static Color _wrongCardColor = new Color(1, 244f / 255, 186f / 255); // light pink
        /// <summary>
        /// Alpha 0.4 makes locked cards partly see-through, the only non-opaque colour here.
        /// </summary>
        private static Color _lockedCardColor = new Color(163f / 255, 163f / 255, 163f / 255, 0.4f);  // light dark grey

        private static Color _activityCurrentNameColor = new Color(1, 233f / 255, 73f / 255); // yellow
        private static Color _activityDoneNameColor = new Color(168f / 255, 217f / 255, 0); // green lime
        private static Color _activityNotDoneNameColor = new Color(165f / 255, 217f / 255, 243f / 255);  // light blue

        // Montessori Color 
        private static Color _vowelMontessoriDefaultColor = new Color(232f / 255, 33f / 255, 24f / 255); // red
        private static Color _consonantMontessoriDefaultColor = new Color(58f / 255, 106f / 255, 192f / 255); // blue

        // Ralsavio Color
        private static Color _blueRalsavioDefaultColor = new Color(46f / 255, 159f / 255, 222f / 255); // 0xFF2E9FDE - LORRENIX
        private static Color _greenRalsavioDefaultColor = new Color(60f / 255, 153f / 255, 46f / 255); // 0xFF3C992E
        /// <summary>
        /// 0 / 255 and 255 / 255 are integer divisions giving exactly 0 and 1, so this is opaque
        /// black; the greys below get the same alpha of 1.
        /// </summary>
        private static Color _blackRalsavioDefaultColor = new Color(0 / 255, 0 / 255, 0 / 255, 255 / 255);

        private static Color _greyRalsavioDefaultColor = new Color(213f / 255, 213f / 255, 213f / 255, 255 / 255); // D5D5D5
        private static Color _darkGreyRalsavioDefaultColor = new Color(118f / 255, 118f / 255, 118f / 255, 255 / 255); // 767676

        private static Color _blueRalsavioKKDefaultColor = new Color(189f / 255, 220f / 255, 251f / 255, 255 / 255); // BDDCFB - new one

        #endregion


    }
}
