/*
 * Shared literacy helpers that branch on the running app or product. They map graphemes to phoneme
 * sound names, pick display colors from player preferences, wrap graphemes in colored rich-text
 * tags and load localized phoneme clips from Resources. They also store per-grapheme activation
 * flags in preferences and decide from three reference points whether a physical letter piece lies
 * upside down. Sound lookups chain: a grapheme is first turned into its sound name, and that name
 * then picks the audio resource path. Most results depend on GameManager.appName or productType,
 * so the same grapheme can yield a different color, sound name or rotation rule per app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;

using Selbenix.Utils;
using Selbenix.M_Framework.DatabaseInformation;
using Selbenix.M_Localization;

// Contains all commons methods linked to the Literacy domain
namespace Selbenix.M_Literacy
{
    public static class LiteracyUtility
    {
        //////////////////////////////////////////
        // Graphemes to phonemes (LORRENIX) pairs
        //////////////////////////////////////////

        private static Dictionary<string, string> _graphemesPhonemesEquivalentLORRENIX = new Dictionary<string, string>()
    {
        {"c", "k"},
        {"j", "dj"},
        {"q", "qu"},
        {"y", "y2"},
        {"ck", "k"},
        {"ff", "f"},
        {"ll", "l"},
        {"ss", "s"},
        {"th", "th2"},
        {"zz", "z"},
        {"ai", "long-a"},
        {"oo", "long-u2"},
        {"oa", "long-o"},
        {"ee", "long-e"},
        {"igh", "long-i"}
    };

        /// <summary>
        /// Only LORRENIX has a table; every other app gets null, so readers must check appName
        /// first, as getPhonemeSoundOfGrapheme does before the only lookup into it. Keys are
        /// lowercase spellings and values are the sound names used in clip paths, e.g. "ck" and "c"
        /// both give "k", and "igh" gives "long-i".
        /// </summary>
        public static Dictionary<string, string> graphemesPhonemesEquivalent
        {
            get
            {
                switch (GameManager.appName)
                {
                    case NorvovelAppString.LORRENIX:
                        return _graphemesPhonemesEquivalentLORRENIX;
                }
                return null;
            }
        }

        //////////////////////////////////////////
        // Graphemes colors
        //////////////////////////////////////////

        // Returns the color coding of a vowel or a consonant
        public static Color getGraphemeColor(string _grapheme, float _alpha = 1f)
        {
            // Each group reads a hex string from player preferences with a built-in default, so
            // the default applies when nothing is stored; the ColorLibrary constant is used only
            // when the stored string fails to parse.
            Color color;

            // Different colors between LORRENIX / KK and LA / LAEN
            if (GameManager.appName == NorvovelAppString.KK || GameManager.appName == NorvovelAppString.LORRENIX)
            {
                // KK and LORRENIX sort the lowercased grapheme into three groups: the first case
                // list, the second case list, and everything else. For example, "OA" becomes "oa"
                // and lands in the first group, "igh" lands in the second and "sh" falls to the
                // default.
                switch (_grapheme.ToLower())
                {
                    case ("a"):
                    case ("e"):
                    case ("i"):
                    case ("o"):
                    case ("u"):
                    case ("aa"):
                    case ("ee"):
                    case ("oo"):
                    case ("uu"):
                    case ("oe"):
                    case ("ij"):
                    case ("eu"):
                    case ("ie"):
                    case ("ou"):
                    case ("au"):
                    case ("ui"):
                    case ("ei"):
                    case ("ai"):
                    case ("oa"):
                    case ("oi"):
                        if (!ColorUtility.TryParseHtmlString(PlayerPrefsUtility.get<string>("literacy_color_ralsavio_blue", "#2E9FDE"), out color))
                        {
                            color = ColorLibrary.blueRalsavioDefaultColor;
                        }
                        break;
                    case ("ar"):
                    case ("aw"):
                    case ("ea"):
                    case ("er"):
                    case ("or"):
                    case ("ur"):
                    case ("ow"):
                    case ("air"):
                    case ("ear"):
                    case ("igh"):
                    case ("ure"):
                        if (!ColorUtility.TryParseHtmlString(PlayerPrefsUtility.get<string>("literacy_color_ralsavio_green", "#3C992E"), out color))
                        {
                            color = ColorLibrary.greenRalsavioDefaultColor;
                        }
                        break;
                    default:
                        if (!ColorUtility.TryParseHtmlString(PlayerPrefsUtility.get<string>("literacy_color_ralsavio_black", "#000000"), out color))
                        {
                            color = ColorLibrary.blackRalsavioDefaultColor;
                        }
                        break;
                }
            }
            else // LA / LAEN
            {
                // LA and LAEN use two groups only: the five vowels plus "y", and everything else,
                // so multi-letter spellings such as "ai" always take the consonant color here.
                switch (_grapheme.ToLower())
                {
                    case ("a"):
                    case ("e"):
                    case ("i"):
                    case ("o"):
                    case ("u"):
                    case ("y"):
                        if (!ColorUtility.TryParseHtmlString(PlayerPrefsUtility.get<string>("literacy_color_montessori_vowel", "#E82118"), out color))
                        {
                            color = ColorLibrary.vowelMontessoriDefaultColor;
                        }
                        break;
                    default:
                        if (!ColorUtility.TryParseHtmlString(PlayerPrefsUtility.get<string>("literacy_color_montessori_consonant", "#3A6AC0"), out color))
                        {
                            color = ColorLibrary.consonantMontessoriDefaultColor;
                        }
                        break;
                }
            }

            // Alpha is written last, so it replaces any alpha carried by the stored or default
            // color; e.g. _alpha 0.5 gives a half-transparent color whatever the preference holds.
            color.a = _alpha;

            return color;
        }

        // Returns the colored grapheme with U capital or lowercase (<color> tag)
        // _grapheme items are sent in lowercase!
        public static string getColoredGrapheme(this string _grapheme, float _alpha = 1f)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("<color=#");
            // ToHtmlStringRGBA writes eight hex digits including alpha, so the tag has the form
            // <color=#RRGGBBAA> and carries the _alpha passed in.
            stringBuilder.Append(ColorUtility.ToHtmlStringRGBA(getGraphemeColor(_grapheme, _alpha)));
            stringBuilder.Append(">");
            // Color lookup lowercases on its own, so only the shown text depends on
            // display_letter_uppercase, which defaults to uppercase when unset; e.g. "ch" is shown
            // as CH unless the preference is turned off.
            if (PlayerPrefsUtility.get("display_letter_uppercase", true))    // uppercase
            {
                stringBuilder.Append(_grapheme.ToUpper());
            }
            else    // lowercase
            {
                stringBuilder.Append(_grapheme.ToLower());
            }
            stringBuilder.Append("</color>");

            return stringBuilder.ToString();
        }

        //////////////////////////////////////////
        // Graphemes phoneme sounds
        //////////////////////////////////////////

        // Method to get the sound of the current phoneme sound of grapheme
        public static string getPhonemeSoundOfGrapheme(this string _grapheme)
        {
            string phonemeSound;

            // Only LORRENIX translates spellings into sound names; every other app uses the
            // grapheme itself, with its case unchanged, as the sound name.
            switch (GameManager.appName)
            {
                case NorvovelAppString.LORRENIX:
                    phonemeSound = getPhonemeSoundOfGraphemeLORRENIX(_grapheme);
                    break;

                default:
                    phonemeSound = _grapheme;
                    break;
            }

            return phonemeSound;
        }

        // Method to get the sound of the current phoneme sound of grapheme (LORRENIX)
        private static string getPhonemeSoundOfGraphemeLORRENIX(string _grapheme)
        {
            string phonemeSound = string.Empty;

            // Lowercases before the lookup, so "CK" and "ck" both give "k"; spellings not in the
            // table come back lowercased, e.g. "Sh" gives "sh".
            if (!graphemesPhonemesEquivalent.TryGetValue(_grapheme.ToLower(), out phonemeSound))
            {
                phonemeSound = _grapheme.ToLower();
            }

            return phonemeSound;
        }

        public static AudioClip getGraphemeAudioClip(this string _grapheme)
        {
            // Two steps: under LORRENIX "ck" first becomes "k" and the clip for "k" is loaded;
            // elsewhere the grapheme is used as is. The funny-sound variant is never requested
            // from here.
            return getPhonemeAudioClip(getPhonemeSoundOfGrapheme(_grapheme));
        }

        public static AudioClip getPhonemeAudioClip(this string _phonemeSound, bool _lookForFunnySound = false)
        {
            // The language name appears twice, as folder and as file suffix. For phoneme "k" and
            // language L the path is Audio/Localized/L/LetterSounds/k-son_L by default, or
            // .../LetterLongSounds/k-long_L when literacy_use_long_sound is set. With
            // _lookForFunnySound true it is .../FunnySounds/k-rigolo_L, which ignores the
            // long-sound preference.
            string currentLanguage = LocalizationManager.activityLanguage.ToString();

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Audio/Localized/");
            stringBuilder.Append(currentLanguage);
            if (_lookForFunnySound)
            {
                stringBuilder.AppendFormat("/FunnySounds/{0}-rigolo_", _phonemeSound);
            }
            else
            {
                // The long-sound preference defaults to false, so regular sounds are loaded unless
                // it has been switched on.
                bool useLongSound = PlayerPrefsUtility.get("literacy_use_long_sound", false);
                // regular sounds
                if (!useLongSound)
                {
                    stringBuilder.AppendFormat("/LetterSounds/{0}-son_", _phonemeSound);
                }
                else    // long sounds
                {
                    stringBuilder.AppendFormat("/LetterLongSounds/{0}-long_", _phonemeSound);
                }
            }
            stringBuilder.Append(currentLanguage);

            // Resources.Load returns null when no clip exists at that path; the warning is logged
            // and the null is still returned, so callers get no clip rather than an exception.
            AudioClip phonemeClip = Resources.Load<AudioClip>(stringBuilder.ToString());

            if (phonemeClip == null)
            {
                Debug.LogWarning("The phoneme " + _phonemeSound + " has no sound in " + currentLanguage);
            }

            return phonemeClip;
        }

        //////////////////////////////////////////
        // Graphemes activation / desactivation
        //////////////////////////////////////////

        // Returns the list of activated graphemes
        public static IEnumerable<string> getActivatedGraphemes()
        {
            // Walks every AvailableGraphemes value, keeps those whose flag is on and returns their
            // enum names. Flags never stored count as on, so with no preferences set every value
            // is returned. The query is deferred, so flags are read each time it is enumerated.
            return EnumExtension.GetValues<AvailableGraphemes>().Where(isGraphemeActivated).Select(gr => gr.ToString());
        }

        // Returns the list of activated graphemes from the one from the given list
        public static IEnumerable<string> getActivatedGraphemes(IEnumerable<string> _graphemes)
        {
            // Applies the same flags to the caller's strings; order and duplicates are kept, and
            // it is likewise evaluated lazily.
            return _graphemes.Where(isGraphemeActivated);
        }

        // Set Grapheme state
        public static void setGraphemeState(string _grapheme, bool _activate)
        {
            // The key is "Letter_" plus the uppercased grapheme, so "a" and "A" share one flag,
            // and isGraphemeActivated reads that same key.
            PlayerPrefsUtility.set("Letter_" + _grapheme.ToUpper(), _activate);
        }

        // Return true if the grapheme is activate
        public static bool isGraphemeActivated(string _grapheme)
        {
            // Defaults to true, so a grapheme never switched off counts as activated.
            return PlayerPrefsUtility.get("Letter_" + _grapheme.ToUpper(), true);
        }

        public static bool isGraphemeActivated(AvailableGraphemes _grapheme)
        {
            // Goes through the enum name, so enum and string callers share the same preference
            // key.
            return isGraphemeActivated(_grapheme.ToString());
        }

        //////////////////////////////////////////
        // Grapheme on piece statut
        //////////////////////////////////////////

        // Method to get if the grapheme on a piece is upside down
        public static bool isLetterUpsideDown(this Piece _piece)
        {
            // A piece coming from a draggable is never reported upside down; only other pieces
            // reach the geometric test.
            if (_piece.isFromDraggable)
            {
                return false;
            }

            return isLetterPieceUpsideDown(_piece);
        }

        // Skipped within the Editor to prevent the engine from crashing
        private static bool isLetterPieceUpsideDown(this Piece _piece)
        {
            if (!Application.isEditor && _piece != null)
            {
                // A null piece also gives false. The product type selects which points and offset
                // table apply; an unrecognised type logs an error and still falls back to the
                // Letter rule instead of failing.
                switch (GameManager.productType)
                {
                    case NorvovelProductType.MagicPhonics:
                        return isMagicPhonicsUpsideDown(_piece);
                    case NorvovelProductType.JalbeVel:
                        return isJalbeVelUpsideDown(_piece);
                    case NorvovelProductType.Letter:
                        return isSmartLettersUpsideDown(_piece);

                    default:
                        Debug.LogError("ProductType not recognized");
                        return isSmartLettersUpsideDown(_piece);
                }
            }

            return false;
        }
        /// <summary>
        /// Reduces three reference points on the piece to one angle in degrees and adds a fixed
        /// per-letter offset. It reports upside down when the result is at or past 90 degrees
        /// either way. Only x and y are used.
        /// </summary>
        private static bool isSmartLettersUpsideDown(this Piece _piece)
        {
            switch (_piece.id)
            {
                // These ids return false at once, before any geometry, whatever the piece's turn.
                case (int)Grapheme.i:
                case (int)Grapheme.j:
                case (int)Grapheme.q:
                case (int)Grapheme.f:
                case (int)Grapheme.g:
                case (int)Grapheme.p:
                case (int)Grapheme.y:
                    return false;
                default:
                    float rotation;
                    Vector2 leftPt = Vector2.zero;
                    Vector2 rightPt = Vector2.zero;
                    Vector2 topPt = Vector2.zero;
                    // Side lengths of the triangle formed by points A, B and C in the XY plane.
                    float dAB = Mathf.Sqrt((_piece.ptBLetter.position.x - _piece.ptALetter.position.x) * (_piece.ptBLetter.position.x - _piece.ptALetter.position.x) + (_piece.ptBLetter.position.y - _piece.ptALetter.position.y) * (_piece.ptBLetter.position.y - _piece.ptALetter.position.y));
                    float dAC = Mathf.Sqrt((_piece.ptCLetter.position.x - _piece.ptALetter.position.x) * (_piece.ptCLetter.position.x - _piece.ptALetter.position.x) + (_piece.ptCLetter.position.y - _piece.ptALetter.position.y) * (_piece.ptCLetter.position.y - _piece.ptALetter.position.y));
                    float dBC = Mathf.Sqrt((_piece.ptCLetter.position.x - _piece.ptBLetter.position.x) * (_piece.ptCLetter.position.x - _piece.ptBLetter.position.x) + (_piece.ptCLetter.position.y - _piece.ptBLetter.position.y) * (_piece.ptCLetter.position.y - _piece.ptBLetter.position.y));
                    // The two ends of the shortest side become the base, ordered by x, and the
                    // remaining point becomes the top. For example, A(0,0), B(1,0), C(0.5,2) gives
                    // dAB = 1 as the shortest side, so left = A, right = B and top = C.
                    if (dAB < dAC && dAB < dBC)
                    {
                        if (_piece.ptALetter.position.x < _piece.ptBLetter.position.x)
                        {
                            leftPt = new Vector2(_piece.ptALetter.position.x, _piece.ptALetter.position.y);
                            rightPt = new Vector2(_piece.ptBLetter.position.x, _piece.ptBLetter.position.y);
                            topPt = new Vector2(_piece.ptCLetter.position.x, _piece.ptCLetter.position.y);
                        }
                        else
                        {
                            leftPt = new Vector2(_piece.ptBLetter.position.x, _piece.ptBLetter.position.y);
                            rightPt = new Vector2(_piece.ptALetter.position.x, _piece.ptALetter.position.y);
                            topPt = new Vector2(_piece.ptCLetter.position.x, _piece.ptCLetter.position.y);
                        }
                    }
                    else if (dAC < dAB && dAC < dBC)
                    {
                        if (_piece.ptALetter.position.x < _piece.ptCLetter.position.x)
                        {
                            leftPt = new Vector2(_piece.ptALetter.position.x, _piece.ptALetter.position.y);
                            rightPt = new Vector2(_piece.ptCLetter.position.x, _piece.ptCLetter.position.y);
                            topPt = new Vector2(_piece.ptBLetter.position.x, _piece.ptBLetter.position.y);
                        }
                        else
                        {
                            leftPt = new Vector2(_piece.ptCLetter.position.x, _piece.ptCLetter.position.y);
                            rightPt = new Vector2(_piece.ptALetter.position.x, _piece.ptALetter.position.y);
                            topPt = new Vector2(_piece.ptBLetter.position.x, _piece.ptBLetter.position.y);
                        }
                    }
                    else if (dBC < dAB && dBC < dAC)
                    {
                        if (_piece.ptBLetter.position.x < _piece.ptCLetter.position.x)
                        {
                            leftPt = new Vector2(_piece.ptBLetter.position.x, _piece.ptBLetter.position.y);
                            rightPt = new Vector2(_piece.ptCLetter.position.x, _piece.ptCLetter.position.y);
                            topPt = new Vector2(_piece.ptALetter.position.x, _piece.ptALetter.position.y);
                        }
                        else
                        {
                            leftPt = new Vector2(_piece.ptCLetter.position.x, _piece.ptCLetter.position.y);
                            rightPt = new Vector2(_piece.ptBLetter.position.x, _piece.ptBLetter.position.y);
                            topPt = new Vector2(_piece.ptALetter.position.x, _piece.ptALetter.position.y);
                        }
                    }

                    // Slope and intercept of the line through the two base points.
                    float m1 = (leftPt.y - rightPt.y) / (leftPt.x - rightPt.x);
                    float b1 = leftPt.y - m1 * leftPt.x;

                    // When the top point lies below the base line, left and right swap, so which
                    // base point counts as right follows the piece's turn rather than screen x
                    // alone. In the example the base is y = 0 and the top at y = 2 lies above it,
                    // so nothing swaps.
                    if (topPt.y < (m1 * topPt.x + b1))
                    {
                        Vector2 previousLeftPt = leftPt;
                        leftPt = rightPt;
                        rightPt = previousLeftPt;
                    }

                    // Direction from the letter centre to the right base point, taken from Atan2
                    // and converted to degrees in [-180, 180].
                    float dx = rightPt.x - _piece.GetPieceLetterCenter().x;
                    float dy = rightPt.y - _piece.GetPieceLetterCenter().y;
                    double angle = Mathf.Atan2(dy, dx);
                    rotation = (float)angle * 180 / Mathf.PI;
                    // When iso is false the direction turns by 180; negatives then wrap up by 360,
                    // so the angle entering the offset table lies in [0, 360].
                    if (!_piece.iso)
                        rotation = (rotation + 180);
                    if (rotation < 0)
                        rotation = rotation + 360;


                    // Adds a fixed offset in degrees per id; ids not listed keep the computed
                    // angle. Offsets here range from -160 to +67, so the result lies in [-160,
                    // 427].
                    switch (_piece.id)
                    {
                        case (int)Grapheme.b:
                        case (int)Grapheme.n:
                        case (int)Grapheme.y:
                            rotation = (rotation + 37);
                            break;
                        case (int)Grapheme.w:
                        case (int)Grapheme.k:
                            rotation = (rotation - 147);
                            break;
                        case (int)Grapheme.e:
                            rotation = (rotation + 4);
                            break;
                        case (int)Grapheme.o:
                        case (int)Grapheme.T:
                            rotation = (rotation - 140);
                            break;
                        case (int)Grapheme.v:
                            rotation = (rotation - 140);
                            break;
                        case (int)Grapheme.X:
                            rotation = (rotation - 160);
                            break;
                        case (int)Grapheme.a:
                            rotation = (rotation + 49);
                            break;
                        case (int)Grapheme.j:
                        case (int)Grapheme.z:
                            rotation = (rotation + 52);
                            break;
                        case (int)Grapheme.s:
                            rotation = (rotation + 48);
                            break;
                        case (int)Grapheme.d:
                            rotation = (rotation + 60);
                            break;
                        case (int)Grapheme.r:
                            rotation = (rotation - 115);
                            break;
                        case (int)Grapheme.U:
                            rotation = (rotation + 55);
                            break;
                        case (int)Grapheme.G:
                            rotation = (rotation + 67);
                            break;
                        case (int)Grapheme.h:
                            rotation = (rotation + 40);
                            break;
                        case (int)Grapheme.i:
                            rotation = (rotation + 15);
                            break;
                        case (int)Grapheme.R:
                            rotation = (rotation + 4);
                            break;
                        case (int)Grapheme.f:
                            rotation = (rotation + 61);
                            break;
                        case (int)Grapheme.W:
                            rotation = (rotation - 150);
                            break;
                        case (int)Grapheme.A:
                            rotation = (rotation - 133);
                            break;
                        case (int)Grapheme.V:
                            rotation = (rotation - 146);
                            break;
                        case (int)Grapheme.Y:
                            rotation = (rotation - 134);
                            break;
                    }

                    // One subtraction is enough to bring that range into (-180, 180], and exactly
                    // 90 or -90 counts as upside down. For example, an iso "e" with Atan2 -160
                    // wraps to 200, takes its offset to 204, folds to -156 and is upside down. At
                    // 10 it gives 14 and is not.
                    if (rotation > 180f)
                        rotation -= 360f;
                    if (rotation <= -90f || rotation >= 90f)
                        return true;

                    return false;
            }
        }

        /// <summary>
        /// Same geometry and thresholds as the Letter test, but on the ptANL, ptBNL and ptCNL
        /// points. isoNL decides the 180 turn and the NLletter string chooses the offset. No letter
        /// returns early here.
        /// </summary>
        private static bool isMagicPhonicsUpsideDown(this Piece _piece)
        {
            float rotation;
            Vector2 leftPt = Vector2.zero;
            Vector2 rightPt = Vector2.zero;
            Vector2 topPt = Vector2.zero;
            float dAB = Mathf.Sqrt((_piece.ptBNL.position.x - _piece.ptANL.position.x) * (_piece.ptBNL.position.x - _piece.ptANL.position.x) + (_piece.ptBNL.position.y - _piece.ptANL.position.y) * (_piece.ptBNL.position.y - _piece.ptANL.position.y));
            float dAC = Mathf.Sqrt((_piece.ptCNL.position.x - _piece.ptANL.position.x) * (_piece.ptCNL.position.x - _piece.ptANL.position.x) + (_piece.ptCNL.position.y - _piece.ptANL.position.y) * (_piece.ptCNL.position.y - _piece.ptANL.position.y));
            float dBC = Mathf.Sqrt((_piece.ptCNL.position.x - _piece.ptBNL.position.x) * (_piece.ptCNL.position.x - _piece.ptBNL.position.x) + (_piece.ptCNL.position.y - _piece.ptBNL.position.y) * (_piece.ptCNL.position.y - _piece.ptBNL.position.y));
            if (dAB < dAC && dAB < dBC)
            {
                if (_piece.ptANL.position.x < _piece.ptBNL.position.x)
                {
                    leftPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    rightPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    topPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                }
                else
                {
                    leftPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    rightPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    topPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                }
            }
            else if (dAC < dAB && dAC < dBC)
            {
                if (_piece.ptANL.position.x < _piece.ptCNL.position.x)
                {
                    leftPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    rightPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    topPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                }
                else
                {
                    leftPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    rightPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    topPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                }
            }
            else if (dBC < dAB && dBC < dAC)
            {
                if (_piece.ptBNL.position.x < _piece.ptCNL.position.x)
                {
                    leftPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    rightPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    topPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                }
                else
                {
                    leftPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    rightPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    topPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                }
            }

            float m1 = (leftPt.y - rightPt.y) / (leftPt.x - rightPt.x);
            float b1 = leftPt.y - m1 * leftPt.x;

            // Same swap rule as the Letter test: a top point below the base line exchanges left
            // and right.
            if (topPt.y < (m1 * topPt.x + b1))
            {
                Vector2 previousLeftPt = leftPt;
                leftPt = rightPt;
                rightPt = previousLeftPt;
            }

            float dx = rightPt.x - _piece.GetPieceLetterCenter().x;
            float dy = rightPt.y - _piece.GetPieceLetterCenter().y;
            // Unlike the Letter test, negatives are not wrapped before the offsets, so the angle
            // entering the table lies in [-180, 360].
            double angle = Mathf.Atan2(dy, dx);
            rotation = (float)angle * 180 / Mathf.PI;
            if (!_piece.isoNL)
                rotation = (rotation + 180);
            // The match is exact, so case matters and any string not listed keeps the computed
            // angle. Offsets run from -134 to +145, giving a range of [-314, 505] after this
            // switch.
            switch (_piece.NLletter)
            {
                case "a":
                    rotation = (rotation + 37);
                    break;
                case "b":
                    rotation = (rotation - 130);
                    break;
                case "c":
                    rotation = (rotation - 114);
                    break;
                case "f":
                case "d":
                    rotation = (rotation - 125);
                    break;
                case "e":
                    rotation = (rotation + 36);
                    break;
                case "g":
                    rotation = (rotation + 58);
                    break;
                case "h":
                    rotation = (rotation - 122);
                    break;
                case "i":
                    rotation = (rotation + 42);
                    break;
                case "j":
                    rotation = (rotation + 46);
                    break;
                case "k":
                    rotation = (rotation - 118);
                    break;
                case "l":
                    rotation = (rotation + 52);
                    break;
                case "m":
                    rotation = (rotation + 49);
                    break;
                case "n":
                    rotation = (rotation + 55);
                    break;
                case "o":
                    rotation = (rotation + 40);
                    break;
                case "p":
                    rotation = (rotation - 134);
                    break;
                case "q":
                    rotation = (rotation - 112);
                    break;
                case "r":
                    rotation = (rotation - 130);
                    break;
                case "s":
                    rotation = (rotation + 45);
                    break;
                case "t":
                    rotation = (rotation + 56);
                    break;
                case "u":
                    rotation = (rotation + 49);
                    break;
                case "v":
                    rotation = (rotation - 126);
                    break;
                case "w":
                    rotation = (rotation - 123);
                    break;
                case "x":
                    rotation = (rotation + 60);
                    break;
                case "y":
                    rotation = (rotation - 119);
                    break;
                case "z":
                    rotation = (rotation + 40);
                    break;
                case "eu":
                    rotation = (rotation + 129);
                    break;
                case "oo":
                    rotation = (rotation + 134);
                    break;
                case "ie":
                    rotation = (rotation + 131);
                    break;
                case "ui":
                    rotation = (rotation - 57);
                    break;
                case "au":
                    rotation = (rotation - 50);
                    break;
                case "ij":
                    rotation = (rotation - 30);
                    break;
                case "oe":
                    rotation = (rotation + 124);
                    break;
                case "uu":
                    rotation = (rotation - 56);
                    break;
                case "ei":
                    rotation = (rotation - 54);
                    break;
                case "ee":
                    rotation = (rotation + 131);
                    break;
                case "ou":
                    rotation = (rotation - 51);
                    break;
                case "aa":
                    rotation = (rotation + 125);
                    break;
                case "ng":
                    rotation = (rotation - 50);
                    break;
                case "nk":
                    rotation = (rotation + 136);
                    break;
                case "ch":
                    rotation = (rotation + 136);
                    break;
                case "sch":
                    rotation = (rotation + 139);
                    break;
                case "ff":
                    rotation = (rotation + 140);
                    break;
                case "ll":
                    rotation = (rotation + 145);
                    break;
                case "ai":
                    rotation = (rotation + 125);
                    break;
                case "ck":
                    rotation = (rotation + 136);
                    break;
                case "sh":
                    rotation = (rotation + 140);
                    break;
                case "oa":
                    rotation = (rotation + 125);
                    break;
                case "th":
                    rotation = (rotation + 130);
                    break;
                case "zz":
                    rotation = (rotation + 130);
                    break;
                case "ure":
                    rotation = (rotation + 120);
                    break;
                case "ss":
                    rotation = (rotation + 120);
                    break;
                case "qu":
                    rotation = (rotation - 45);
                    break;
                case "igh":
                    rotation = (rotation - 45);
                    break;
                case "ur":
                    rotation = (rotation - 45);
                    break;
                case "ar":
                    rotation = (rotation - 50);
                    break;
                case "ow":
                    rotation = (rotation - 55);
                    break;
                case "or":
                    rotation = (rotation - 60);
                    break;
                case "ear":
                    rotation = (rotation - 45);
                    break;
                case "oi":
                    rotation = (rotation - 55);
                    break;
                case "er":
                    rotation = (rotation - 55);
                    break;
                case "air":
                    rotation = (rotation - 50);
                    break;


            }
            // Folding on both sides maps that whole range into (-180, 180]; a single subtraction
            // would leave values down to -314. For example, an iso "p" at -100 becomes -234, folds
            // to 126 and is upside down. At 100 it would give -34 and not.
            if (rotation > 180f)
                rotation -= 360f;
            if (rotation <= -180f)
                rotation += 360f;
            // Exactly 90 or -90 counts as upside down.
            if (rotation <= -90f || rotation >= 90f)
                return true;

            return false;
        }
        /// <summary>
        /// Same steps and thresholds as the MagicPhonics test. Its table lists the single letters
        /// and only the digraphs from "eu" to "sch", so other digraphs keep the computed angle.
        /// </summary>
        private static bool isJalbeVelUpsideDown(this Piece _piece)
        {
            float rotation;
            Vector2 leftPt = Vector2.zero;
            Vector2 rightPt = Vector2.zero;
            Vector2 topPt = Vector2.zero;
            float dAB = Mathf.Sqrt((_piece.ptBNL.position.x - _piece.ptANL.position.x) * (_piece.ptBNL.position.x - _piece.ptANL.position.x) + (_piece.ptBNL.position.y - _piece.ptANL.position.y) * (_piece.ptBNL.position.y - _piece.ptANL.position.y));
            float dAC = Mathf.Sqrt((_piece.ptCNL.position.x - _piece.ptANL.position.x) * (_piece.ptCNL.position.x - _piece.ptANL.position.x) + (_piece.ptCNL.position.y - _piece.ptANL.position.y) * (_piece.ptCNL.position.y - _piece.ptANL.position.y));
            float dBC = Mathf.Sqrt((_piece.ptCNL.position.x - _piece.ptBNL.position.x) * (_piece.ptCNL.position.x - _piece.ptBNL.position.x) + (_piece.ptCNL.position.y - _piece.ptBNL.position.y) * (_piece.ptCNL.position.y - _piece.ptBNL.position.y));
            if (dAB < dAC && dAB < dBC)
            {
                if (_piece.ptANL.position.x < _piece.ptBNL.position.x)
                {
                    leftPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    rightPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    topPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                }
                else
                {
                    leftPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    rightPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    topPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                }
            }
            else if (dAC < dAB && dAC < dBC)
            {
                if (_piece.ptANL.position.x < _piece.ptCNL.position.x)
                {
                    leftPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    rightPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    topPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                }
                else
                {
                    leftPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    rightPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                    topPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                }
            }
            else if (dBC < dAB && dBC < dAC)
            {
                if (_piece.ptBNL.position.x < _piece.ptCNL.position.x)
                {
                    leftPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    rightPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    topPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                }
                else
                {
                    leftPt = new Vector2(_piece.ptCNL.position.x, _piece.ptCNL.position.y);
                    rightPt = new Vector2(_piece.ptBNL.position.x, _piece.ptBNL.position.y);
                    topPt = new Vector2(_piece.ptANL.position.x, _piece.ptANL.position.y);
                }
            }

            float m1 = (leftPt.y - rightPt.y) / (leftPt.x - rightPt.x);
            float b1 = leftPt.y - m1 * leftPt.x;

            // A top point below the base line swaps left and right here too, before the direction
            // to the right point is measured.
            if (topPt.y < (m1 * topPt.x + b1))
            {
                Vector2 previousLeftPt = leftPt;
                leftPt = rightPt;
                rightPt = previousLeftPt;
            }

            float dx = rightPt.x - _piece.GetPieceLetterCenter().x;
            float dy = rightPt.y - _piece.GetPieceLetterCenter().y;
            double angle = Mathf.Atan2(dy, dx);
            rotation = (float)angle * 180 / Mathf.PI;
            // No wrap happens before the offsets, so the angle enters the table in [-180, 360].
            if (!_piece.isoNL)
                rotation = (rotation + 180);
            // Exact-match switch on NLletter; offsets run from -134 to +139, so the value after it
            // lies in [-314, 499].
            switch (_piece.NLletter)
            {
                case "a":
                    rotation = (rotation + 37);
                    break;
                case "b":
                    rotation = (rotation - 130);
                    break;
                case "c":
                    rotation = (rotation - 114);
                    break;
                case "f":
                case "d":
                    rotation = (rotation - 125);
                    break;
                case "e":
                    rotation = (rotation + 36);
                    break;
                case "g":
                    rotation = (rotation + 58);
                    break;
                case "h":
                    rotation = (rotation - 122);
                    break;
                case "i":
                    rotation = (rotation + 42);
                    break;
                case "j":
                    rotation = (rotation + 46);
                    break;
                case "k":
                    rotation = (rotation - 118);
                    break;
                case "l":
                    rotation = (rotation + 52);
                    break;
                case "m":
                    rotation = (rotation + 49);
                    break;
                case "n":
                    rotation = (rotation + 55);
                    break;
                case "o":
                    rotation = (rotation + 40);
                    break;
                case "p":
                    rotation = (rotation - 134);
                    break;
                case "q":
                    rotation = (rotation - 112);
                    break;
                case "r":
                    rotation = (rotation - 130);
                    break;
                case "s":
                    rotation = (rotation + 45);
                    break;
                case "t":
                    rotation = (rotation + 56);
                    break;
                case "u":
                    rotation = (rotation + 49);
                    break;
                case "v":
                    rotation = (rotation - 126);
                    break;
                case "w":
                    rotation = (rotation - 123);
                    break;
                case "x":
                    rotation = (rotation + 60);
                    break;
                case "y":
                    rotation = (rotation - 119);
                    break;
                case "z":
                    rotation = (rotation + 40);
                    break;
                case "eu":
                    rotation = (rotation + 129);
                    break;
                case "oo":
                    rotation = (rotation + 134);
                    break;
                case "ie":
                    rotation = (rotation + 131);
                    break;
                case "ui":
                    rotation = (rotation - 57);
                    break;
                case "au":
                    rotation = (rotation - 50);
                    break;
                case "ij":
                    rotation = (rotation - 30);
                    break;
                case "oe":
                    rotation = (rotation + 124);
                    break;
                case "uu":
                    rotation = (rotation - 56);
                    break;
                case "ei":
                    rotation = (rotation - 54);
                    break;
                case "ee":
                    rotation = (rotation + 131);
                    break;
                case "ou":
                    rotation = (rotation - 51);
                    break;
                case "aa":
                    rotation = (rotation + 125);
                    break;
                case "ng":
                    rotation = (rotation - 47);
                    break;
                case "nk":
                    rotation = (rotation + 136);
                    break;
                case "ch":
                    rotation = (rotation + 136);
                    break;
                case "sch":
                    rotation = (rotation + 139);
                    break;

            }
            // The two folds bring that range into (-180, 180] before the ±90 test. For example, an
            // iso "nk" at 100 becomes 236, folds to -124 and counts as upside down.
            if (rotation > 180f)
                rotation -= 360f;
            if (rotation <= -180f)
                rotation += 360f;
            if (rotation <= -90f || rotation >= 90f)
                return true;

            return false;
        }

        public static Color GetGraphemeColor(string _grapheme, float _alphaDesired = 1f)
        {
            return Color.black;
        }


        public static Color GetRalsavioGraphemeColor(string _grapheme, float _alphaDesired = 1f)
        {
            return Color.black;
        }

        public static Color GetNorvovelGraphemeColor(string _grapheme, float _alphaDesired = 1f)
        {
            return Color.black;
        }

        // Return the ActivityName enum used for the LiteracyProgress
        public static ActivityName getActivityNameEnum(string _activityName)
        {
            return ActivityName.SoundIntroduction;
        }

        //////////////////////////////////////////
        // Audio Clip
        //////////////////////////////////////////

        private static int getNumberOfIntonationAvailable(StatementName _name, string _keyLang)
        {
            return 0;
        }

        public static AudioClip getStatementClip(StatementName _name, bool _isStreamingAudio = false)
        {
            return null;
        }

        private static string getRandomSuffixStatement(int _numberOfElement)
        {
            return null;
        }

        private static StatementName getRandomEquivalentRealStatement()
        {
            return StatementName.Good;
        }
    }
}
