/*
 * Supplies per-piece lookup data for letter-style pieces: a display colour, a set of ids treated
 * as symmetrical, and a correction angle, each overriding a member of AbstractPiece. Every value
 * comes from matching the piece's id string against fixed tables, and two of them also depend on
 * GameManager.productType. The colour lookup lowercases the id and ignores the product type, while
 * the angle lookup compares the id exactly and picks its table by product type. The symmetrical
 * set is built on its first read and then cached, whereas the angle re-reads the product type on
 * every call. Any id or product type with no table entry falls back to a default colour, an empty
 * set or an angle of 0.
 */
namespace Selbenix.M_Detection
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The three overrides read only id, GameManager.productType and the cached set, so the public
    /// fields declared here have no effect on any value this class returns.
    /// </summary>
    public class LetterPiece : AbstractPiece
    {
        public float d1;
        public float d2;
        public float d3;
        public bool isUpper;

        /// <summary>
        /// Stays null until symmetricalPieces is first read; after that it holds the set built for
        /// the product type active at that moment, and nothing in this class rebuilds or clears it.
        /// </summary>
        private HashSet<string> _symmetricalPieces;

        /// <summary>
        /// Depends only on id and never on the product type, so under KieneCijfers an id such as
        /// "1", or under ShapeTogether an id such as "circle", has no case here and gets the
        /// default colour.
        /// </summary>
        public override Color color
        {
            // A new Color value is built on every read and nothing is cached, so changing id
            // changes the colour reported on the next read.
            get
            {
                // Default colour, kept for any id with no case below; this includes accented
                // letters such as Å or Ö, whose lowercase forms have no case, and any multi-letter
                // id such as "sh".
                Color result = new Color(0.7490196f, 0.8156863f, 0.88235295f);
                // Lowercasing first makes the match case-insensitive, so "B" and "b" both reach
                // the "b" branch; ToLower follows the current culture, and a null id throws here
                // before any case is compared.
                switch (id.ToLower())
                {
                    // Several letters share a colour, for example "a" and "l" both give
                    // (0.9098039, 0.12941177, 0.09411765) and "b" and "r" both give (1, 0.8235294,
                    // 0); each pair is written out separately, so editing one entry leaves its
                    // partner unchanged.
                    case "a":
                        result = new Color(0.9098039f, 0.12941177f, 0.09411765f);
                        break;
                    case "b":
                        result = new Color(1f, 0.8235294f, 0f);
                        break;
                    case "c":
                        result = new Color(0.18039216f, 0.62352943f, 0.87058824f);
                        break;
                    case "d":
                        result = new Color(0.23529412f, 0.6f, 0.18039216f);
                        break;
                    case "e":
                        result = new Color(0.98039216f, 0.57254905f, 0.5568628f);
                        break;
                    case "f":
                        result = new Color(0.8039216f, 0.14509805f, 0.49019608f);
                        break;
                    case "g":
                        result = new Color(0.9607843f, 0.43529412f, 0f);
                        break;
                    case "h":
                        result = new Color(1f, 0.6627451f, 0f);
                        break;
                    case "i":
                        result = new Color(0.14117648f, 0.68235296f, 0.7529412f);
                        break;
                    case "j":
                        result = new Color(0.9607843f, 0.43529412f, 0f);
                        break;
                    case "k":
                        result = new Color(0.8039216f, 0.14509805f, 0.49019608f);
                        break;
                    case "l":
                        result = new Color(0.9098039f, 0.12941177f, 0.09411765f);
                        break;
                    case "m":
                        result = new Color(0.22745098f, 0.41568628f, 0.7529412f);
                        break;
                    case "n":
                        result = new Color(0.14117648f, 0.68235296f, 0.7529412f);
                        break;
                    // ñ is the only non-ASCII letter with its own colour; because the id was
                    // lowercased above, an id of "Ñ" also lands here.
                    case "ñ":
                        result = new Color(0.9607843f, 0.43529412f, 0f);
                        break;
                    case "o":
                        result = new Color(0.32941177f, 0.8392157f, 0.73333335f);
                        break;
                    case "p":
                        result = new Color(0.5294118f, 0.73333335f, 0.2f);
                        break;
                    case "q":
                        result = new Color(0.98039216f, 0.31764707f, 0.5294118f);
                        break;
                    case "r":
                        result = new Color(1f, 0.8235294f, 0f);
                        break;
                    case "s":
                        result = new Color(0.32941177f, 0.8392157f, 0.73333335f);
                        break;
                    case "t":
                        result = new Color(0.23529412f, 0.6f, 0.18039216f);
                        break;
                    case "u":
                        result = new Color(0.22745098f, 0.41568628f, 0.7529412f);
                        break;
                    case "v":
                        result = new Color(0.98039216f, 0.31764707f, 0.5294118f);
                        break;
                    case "w":
                        result = new Color(0.98039216f, 0.57254905f, 0.5568628f);
                        break;
                    case "x":
                        result = new Color(1f, 0.6627451f, 1E-09f);
                        break;
                    case "y":
                        result = new Color(0.5294118f, 0.73333335f, 0.2f);
                        break;
                    case "z":
                        result = new Color(0.18039216f, 0.62352943f, 0.87058824f);
                        break;
                }
                // Exactly one assignment happens at most, since each case ends with break; when no
                // case matched, the default set above is what comes back.
                return result;
            }
        }

        /// <summary>
        /// The set is built lazily on first access and the same instance is returned afterwards, so
        /// the product type in force at that first read decides its contents for the life of this
        /// piece, even if GameManager.productType changes later.
        /// </summary>
        protected override HashSet<string> symmetricalPieces
        {
            get
            {
                // Only the first read allocates and fills the set; every later read skips straight
                // to the return.
                if (_symmetricalPieces == null)
                {
                    _symmetricalPieces = new HashSet<string>();

                    // Product types other than the two listed leave the set empty but not null, so
                    // callers get an empty set rather than null.
                    switch (GameManager.productType)
                    {
                        // HashSet<string> built without a comparer matches strings ordinally and
                        // case-sensitively, so under LetterLow only the lowercase ids listed here
                        // are found, and an id of "O" is not a member.
                        case NorvovelProductType.LetterLow:
                            _symmetricalPieces.Add("o");
                            _symmetricalPieces.Add("s");
                            _symmetricalPieces.Add("x");
                            _symmetricalPieces.Add("z");
                            break;
                        // The Letter set holds uppercase ids only and includes Ø, which also has
                        // its own case in the angle table below; a lowercase id such as "o" is not
                        // found in this set.
                        case NorvovelProductType.Letter:
                            _symmetricalPieces.Add("H");
                            _symmetricalPieces.Add("I");
                            _symmetricalPieces.Add("O");
                            _symmetricalPieces.Add("S");
                            _symmetricalPieces.Add("X");
                            _symmetricalPieces.Add("Z");
                            _symmetricalPieces.Add("Ø");
                            break;
                    }
                }
                return _symmetricalPieces;
            }
        }

        /// <summary>
        /// The product type picks one of four tables and the exact id picks the entry; when no
        /// branch matches the product type, or the chosen table has no case for the id, the result
        /// is 0.
        /// </summary>
        public override float correctionAngle
        {
            // The product type is read again on every call and nothing is stored, so the same
            // piece can report different values if GameManager.productType changes between reads.
            get
            {
                // Starting at 0 is what yields 0 for an unknown product type or an id missing from
                // the chosen table, since no case overwrites it.
                float result = 0f;
                // Letter and LetterLow share one table that holds both lowercase and uppercase
                // ids, so under LetterLow an uppercase id such as "A" still gets 37 rather than 0.
                if (GameManager.productType == NorvovelProductType.Letter || GameManager.productType == NorvovelProductType.LetterLow)
                {
                    // Unlike color, this switch compares the id exactly: "a" gives -160 while "A"
                    // gives 37. A null id matches no case here and leaves 0 rather than throwing.
                    switch (id)
                    {
                        case "a":
                            result = -160f;
                            break;
                        case "b":
                            result = 33f;
                            break;
                        case "c":
                            result = -120f;
                            break;
                        case "d":
                            result = -111f;
                            break;
                        case "e":
                            result = 40f;
                            break;
                        case "f":
                            result = -115f;
                            break;
                        case "g":
                            result = 70f;
                            break;
                        case "h":
                            result = -150f;
                            break;
                        case "i":
                            result = 50f;
                            break;
                        case "j":
                            result = 72f;
                            break;
                        case "k":
                            result = -141f;
                            break;
                        case "l":
                            result = 62f;
                            break;
                        case "m":
                            result = 140f;
                            break;
                        case "n":
                            result = 45f;
                            break;
                        case "o":
                            result = 56f;
                            break;
                        case "p":
                            result = 64f;
                            break;
                        case "q":
                            result = -145f;
                            break;
                        case "r":
                            result = -122f;
                            break;
                        case "s":
                            result = 63f;
                            break;
                        case "t":
                            result = -127f;
                            break;
                        case "u":
                            result = -137f;
                            break;
                        case "v":
                            result = 32f;
                            break;
                        case "w":
                            result = 165f;
                            break;
                        case "x":
                            result = -130f;
                            break;
                        case "y":
                            result = -117f;
                            break;
                        case "z":
                            result = 28f;
                            break;
                        case "A":
                            result = 37f;
                            break;
                        case "B":
                            result = -147f;
                            break;
                        case "C":
                            result = 4f;
                            break;
                        case "D":
                            result = -160f;
                            break;
                        case "E":
                            result = 49f;
                            break;
                        case "F":
                            result = 60f;
                            break;
                        case "G":
                            result = -115f;
                            break;
                        case "H":
                            result = 55f;
                            break;
                        case "I":
                            result = 52f;
                            break;
                        case "J":
                            result = 67f;
                            break;
                        case "K":
                            result = -147f;
                            break;
                        case "L":
                            result = -140f;
                            break;
                        case "M":
                            result = 40f;
                            break;
                        case "N":
                            result = 15f;
                            break;
                        case "O":
                            result = 37f;
                            break;
                        case "P":
                            result = 61f;
                            break;
                        case "Q":
                            result = 4f;
                            break;
                        case "R":
                            result = 48f;
                            break;
                        case "S":
                            result = -150f;
                            break;
                        case "T":
                            result = -133f;
                            break;
                        case "U":
                            result = -140f;
                            break;
                        case "V":
                            result = -140f;
                            break;
                        case "W":
                            result = -146f;
                            break;
                        case "X":
                            result = 37f;
                            break;
                        case "Y":
                            result = -134f;
                            break;
                        case "Z":
                            result = 52f;
                            break;
                        // These five ids set 0 explicitly, which is the same value left by any id
                        // with no case, so removing or keeping these cases does not change their
                        // result.
                        case "Å":
                            result = 0f;
                            break;
                        case "Ä":
                            result = 0f;
                            break;
                        case "Æ":
                            result = 0f;
                            break;
                        case "Ö":
                            result = 0f;
                            break;
                        case "Ø":
                            result = 0f;
                            break;
                    }
                }
                else if (GameManager.productType == NorvovelProductType.JalbeVel || GameManager.productType == NorvovelProductType.MagicPhonics)
                {
                    // This table mixes single letters with multi-letter ids; labels that are
                    // grouped, such as "er", "ow" and "oi", share one result of -55, so editing
                    // that value changes all of them together.
                    switch (id)
                    {
                        case "a":
                            result = 37f;
                            break;
                        case "b":
                            result = -147f;
                            break;
                        case "c":
                            result = -114f;
                            break;
                        case "d":
                            result = -125f;
                            break;
                        case "e":
                            result = 36f;
                            break;
                        case "f":
                            result = -125f;
                            break;
                        case "g":
                            result = 58f;
                            break;
                        case "h":
                            result = -122f;
                            break;
                        case "i":
                            result = 42f;
                            break;
                        case "j":
                            result = 46f;
                            break;
                        case "k":
                            result = -118f;
                            break;
                        case "l":
                            result = 52f;
                            break;
                        case "m":
                            result = 49f;
                            break;
                        case "n":
                            result = 55f;
                            break;
                        case "o":
                            result = 40f;
                            break;
                        case "p":
                            result = -134f;
                            break;
                        case "q":
                            result = -112f;
                            break;
                        case "r":
                            result = -130f;
                            break;
                        case "s":
                            result = 45f;
                            break;
                        case "t":
                            result = 56f;
                            break;
                        case "u":
                            result = 49f;
                            break;
                        case "v":
                            result = -126f;
                            break;
                        case "w":
                            result = -123f;
                            break;
                        case "x":
                            result = 60f;
                            break;
                        case "y":
                            result = -119f;
                            break;
                        case "z":
                            result = 40f;
                            break;
                        // Multi-letter ids must match the whole string exactly and in lowercase:
                        // "igh" gives -45, while "IGH" or "ig" has no case and gives 0.
                        case "or":
                            result = -60f;
                            break;
                        case "ui":
                            result = -57f;
                            break;
                        case "uu":
                            result = -56f;
                            break;
                        case "er":
                        case "ow":
                        case "oi":
                            result = -55f;
                            break;
                        case "ei":
                            result = -54f;
                            break;
                        case "ou":
                            result = -51f;
                            break;
                        case "air":
                        case "ng":
                        case "au":
                        case "ar":
                            result = -50f;
                            break;
                        case "ur":
                        case "igh":
                        case "qu":
                        case "ear":
                            result = -45f;
                            break;
                        case "ij":
                            result = -30f;
                            break;
                        case "ss":
                        case "ure":
                            result = 120f;
                            break;
                        case "oe":
                            result = 124f;
                            break;
                        case "ai":
                        case "oa":
                        case "aa":
                            result = 125f;
                            break;
                        case "eu":
                            result = 129f;
                            break;
                        case "zz":
                        case "th":
                            result = 130f;
                            break;
                        case "ee":
                        case "ie":
                            result = 131f;
                            break;
                        case "oo":
                            result = 134f;
                            break;
                        case "nk":
                        case "ch":
                        case "ck":
                            result = 136f;
                            break;
                        case "sch":
                            result = 139f;
                            break;
                        case "ff":
                        case "sh":
                            result = 140f;
                            break;
                        case "ll":
                            result = 145f;
                            break;
                    }
                }
                else if (GameManager.productType == NorvovelProductType.KieneCijfers)
                {
                    // Only ids from "1" to "20" have numeric cases, so an id of "21" or "0" gives
                    // 0.
                    switch (id)
                    {
                        case "1":
                            result = 37f;
                            break;
                        case "2":
                            result = -147f;
                            break;
                        case "3":
                            result = 45f;
                            break;
                        case "4":
                            result = -125f;
                            break;
                        case "5":
                            result = 36f;
                            break;
                        case "6":
                            result = 55f;
                            break;
                        case "7":
                            result = 40f;
                            break;
                        case "8":
                            result = -134f;
                            break;
                        case "9":
                            result = 42f;
                            break;
                        case "10":
                            result = 46f;
                            break;
                        case "11":
                            result = -118f;
                            break;
                        case "12":
                            result = 52f;
                            break;
                        case "13":
                            result = 60f;
                            break;
                        case "14":
                            result = -125f;
                            break;
                        case "15":
                            result = 58f;
                            break;
                        case "16":
                            result = -122f;
                            break;
                        case "17":
                            result = -56f;
                            break;
                        case "18":
                            result = -130f;
                            break;
                        case "19":
                            result = -114f;
                            break;
                        case "20":
                            result = -123f;
                            break;
                        // Symbol ids are single-character strings; ">" has a case but "<" does
                        // not, so an id of "<" returns 0.
                        case "+":
                            result = 125f;
                            break;
                        case "-":
                            result = 40f;
                            break;
                        case "=":
                            result = 131f;
                            break;
                        case ">":
                            result = 49f;
                            break;
                    }
                }
                else if (GameManager.productType == NorvovelProductType.ShapeTogether)
                {
                    switch (id)
                    {
                        case "circle":
                            result = 37f;
                            break;
                        case "oval":
                            result = -147f;
                            break;
                        // Colour-name ids such as "yellow" sit in the same table as the shapes and
                        // are matched the same exact, case-sensitive way, so "Yellow" gives 0.
                        case "yellow":
                            result = 45f;
                            break;
                        case "green":
                            result = -125f;
                            break;
                        case "circle_line":
                            result = 36f;
                            break;
                        case "oval_line":
                            result = 55f;
                            break;
                        case "square":
                            result = 40f;
                            break;
                        case "rectangle":
                            result = -134f;
                            break;
                        case "red":
                            result = 42f;
                            break;
                        case "blue":
                            result = 46f;
                            break;
                        case "square_line":
                            result = -118f;
                            break;
                        case "rectangle_line":
                            result = 52f;
                            break;
                        case "triangle":
                            result = 60f;
                            break;
                        case "diamond":
                            result = -125f;
                            break;
                        case "orange":
                            result = 58f;
                            break;
                        case "purple":
                            result = -122f;
                            break;
                        case "triangle_line":
                            result = -56f;
                            break;
                        case "diamond_line":
                            result = -130f;
                            break;
                        case "pentagon":
                            result = -114f;
                            break;
                        case "hexagon":
                            result = -123f;
                            break;
                        case "pink":
                            result = 125f;
                            break;
                        case "brown":
                            result = 40f;
                            break;
                        case "pentagon_line":
                            result = 131f;
                            break;
                        case "hexagon_line":
                            result = 49f;
                            break;

                    }
                }
                // Returned exactly as the matched case set it, with no normalising or clamping;
                // across all four tables the values range from -160 to 165.
                return result;
            }
        }
    }
}
