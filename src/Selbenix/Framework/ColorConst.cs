/*
 * Maps pieces, digits, letters and shape kinds to fixed colours. Each colour is built from 0–255
 * channel values divided by 255.0f, the 0–1 range Unity's Color takes. getPieceColor is the entry
 * point for a piece: it picks the digit, letter or neutral table from the piece's numeric id.
 * Every table falls back to the same value as GetNeutralColor for an input it does not list. All
 * members are static and keep no state, so they can be called in any order, and
 * GetLetterRandomColor reuses the letter table for a random capital.
 */
using System;
using UnityEngine;

//below it's the palette of color for the application (and not the discution gameobject)
namespace Selbenix.Framework
{
    public class ColorConst
    {
        /// <summary>
        /// return the color for the letter (used by the physical object like the wood letter or the paper record, and not the localization game object)
        /// </summary>
        public static Color getPieceColor(Piece _piece)
        {
            // Ids 0–9 are digit pieces, so id 7 goes to GetNumberColor(7).
            if(_piece.id >=0 && _piece.id <=9)
            {
                return GetNumberColor(_piece.id);
            }else if ((_piece.id >=65 && _piece.id <=90) || (_piece.id >=97 && _piece.id <=122))
            {
                // 65–90 and 97–122 are the character codes of 'A'–'Z' and 'a'–'z', so
                // Convert.ToChar turns id 66 into 'B'. Every other id, negative ones included,
                // takes the neutral colour.
                return GetLetterColor(Convert.ToChar(_piece.id));
            }
            else
            {  
                return GetNeutralColor();
            }
        }

        /// <summary>
        /// Values 0 to 10 have entries, with 10 returning the same value as 0. getPieceColor only
        /// passes 0–9, and any other int gets the neutral value.
        /// </summary>
        public static Color GetNumberColor(int nbre)
        {
            switch (nbre)
            {
                case 0:
                    return new Color(1, 161 / 255.0f, 18 / 255.0f); // gros point orange
                case 1:
                    return new Color(168 / 255.0f, 217 / 255.0f, 0 / 255.0f); // petit point vert
                case 2:
                    return new Color(1, 92 / 255.0f, 70 / 255.0f); // petit point corail
                case 3:
                    return new Color(1, 233 / 255.0f, 73 / 255.0f); // petit point jaune
                case 4:
                    return new Color(74 / 255.0f, 114 / 255.0f, 186 / 255.0f); // petit point bleu
                case 5:
                    return new Color(240 / 255.0f, 39 / 255.0f, 93 / 255.0f); //petit point rouge
                case 6:
                    return new Color(251 / 255.0f, 200 / 255.0f, 0 / 255.0f); //petite étoile
                case 7:
                    return new Color(0 / 255.0f, 201 / 255.0f, 221 / 255.0f); //losange
                case 8:
                    return new Color(225 / 255.0f, 100 / 255.0f, 172 / 255.0f); // petit point rose
                case 9:
                    return new Color(0 / 255.0f, 188 / 255.0f, 154 / 255.0f); //petite fleur (4 petits points)
                case 10:
                    return new Color(1, 161 / 255.0f, 18 / 255.0f); // gros point orange

                default:
                    return new Color(191 / 255.0f, 208 / 255.0f, 225 / 255.0f);
            }
        }

        /// <summary>
        /// Alpha 0 makes anything tinted with this colour fully transparent.
        /// </summary>
        public static Color GetInvisibleColor()
        {
            return new Color(1, 1, 1, 0);
        }

        public static Color GetNeutralColor()
        {
            return new Color(191 / 255.0f, 208 / 255.0f, 225 / 255.0f);
        }

        /// <summary>
        /// The int is cast straight to ShapeType without a check. Any value that matches none of
        /// the six listed members, including values outside the enum, returns the neutral colour
        /// instead of throwing.
        /// </summary>
        public static Color GetShapeColor(int idforme)
        {
            switch((ShapeType)idforme)
            {
                case ShapeType.CIRCLE:
                    return new Color(23 / 255.0f, 100 / 255.0f, 227 / 255.0f);
                case ShapeType.SQUARE:
                    return new Color(224 / 255.0f, 0 / 255.0f, 4 / 255.0f);
                case ShapeType.STAR:
                    return new Color(249 / 255.0f, 200 / 255.0f, 51 / 255.0f);
                case ShapeType.ELLIPSE:
                    return new Color(242 / 255.0f, 160 / 255.0f, 51 / 255.0f);
                case ShapeType.TRIANGLE:
                    return new Color(147 / 255.0f, 70 / 255.0f, 210 / 255.0f);
                case ShapeType.DIAMOND:
                    return new Color(56 / 255.0f, 196 / 255.0f, 0 / 255.0f);
                default:
                    return new Color(191 / 255.0f, 208 / 255.0f, 225 / 255.0f);
            }
        }

        /// <summary>
        /// Upper and lower case share a colour, and several letters share one value: 'A' and 'L'
        /// give the same Color. 'Ñ'/'ñ' is reached only by calling this method directly, because
        /// getPieceColor converts only ASCII letter codes.
        /// </summary>
        public static Color GetLetterColor(char lettre)
        {
            switch (lettre)
            {
                case 'A':
                case 'a':
                    return new Color(232 / 255.0f, 33 / 255.0f, 24 / 255.0f);
                case 'B':
                case 'b':
                    return new Color(255 / 255.0f, 210 / 255.0f, 0 / 255.0f);
                case 'C':
                case 'c':
                    return new Color(46 / 255.0f, 159 / 255.0f, 222 / 255.0f);
                case 'D':
                case 'd':
                    return new Color(60 / 255.0f, 153 / 255.0f, 46 / 255.0f);
                case 'E':
                case 'e':
                    return new Color(250 / 255.0f, 146 / 255.0f, 142 / 255.0f);
                case 'F':
                case 'f':
                    return new Color(205 / 255.0f, 37 / 255.0f, 125 / 255.0f);
                case 'G':
                case 'g':
                    return new Color(245 / 255.0f, 111 / 255.0f, 0 / 255.0f);
                case 'H':
                case 'h':
                    return new Color(255 / 255.0f, 169 / 255.0f, 0 / 255.0f);
                case 'I':
                case 'i':
                    return new Color(36 / 255.0f, 174 / 255.0f, 192 / 255.0f);
                case 'J':
                case 'j':
                    return new Color(245 / 255.0f, 111 / 255.0f, 0 / 255.0f);
                case 'K':
                case 'k':
                    return new Color(205 / 255.0f, 37 / 255.0f, 125 / 255.0f);
                case 'L':
                case 'l':
                    return new Color(232 / 255.0f, 33 / 255.0f, 24 / 255.0f);
                case 'M':
                case 'm':
                    return new Color(58 / 255.0f, 106 / 255.0f, 192 / 255.0f);
                case 'N':
                case 'n':
                    return new Color(36 / 255.0f, 174 / 255.0f, 192 / 255.0f);
                case 'Ñ':
                case 'ñ':
                    return new Color(245 / 255.0f, 111 / 255.0f, 0 / 255.0f);
                case 'O':
                case 'o':
                    return new Color(84 / 255.0f, 214 / 255.0f, 187 / 255.0f);
                case 'P':
                case 'p':
                    return new Color(135 / 255.0f, 187 / 255.0f, 51 / 255.0f);
                case 'Q':
                case 'q':
                    return new Color(250 / 255.0f, 81 / 255.0f, 135 / 255.0f);
                case 'R':
                case 'r':
                    return new Color(255 / 255.0f, 210 / 255.0f, 0 / 255.0f);
                case 'S':
                case 's':
                    return new Color(84 / 255.0f, 214 / 255.0f, 187 / 255.0f);
                case 'T':
                case 't':
                    return new Color(60 / 255.0f, 153 / 255.0f, 46 / 255.0f);
                case 'U':
                case 'u':
                    return new Color(58 / 255.0f, 106 / 255.0f, 192 / 255.0f);
                case 'V':
                case 'v':
                    return new Color(250 / 255.0f, 81 / 255.0f, 135 / 255.0f);
                case 'W':
                case 'w':
                    return new Color(250 / 255.0f, 146 / 255.0f, 142 / 255.0f);
                case 'X':
                case 'x':
                    return new Color(255 / 255.0f, 169 / 255.0f, 1e-09f);
                case 'Y':
                case 'y':
                    return new Color(135 / 255.0f, 187 / 255.0f, 51 / 255.0f);
                case 'Z':
                case 'z':
                    return new Color(46 / 255.0f, 159 / 255.0f, 222 / 255.0f);
                default:
                    return new Color(191 / 255.0f, 208 / 255.0f, 225 / 255.0f);
            }
        }

        public static Color GetLetterRandomColor()
        {
            // Random.Range with int arguments excludes the upper bound, so the draw is 65–90. Only
            // 'A'–'Z' come out, never a lowercase letter or 'Ñ'.
            char lettre =(char)UnityEngine.Random.Range(65, 91);
            return GetLetterColor(lettre);
        }

    }
}
