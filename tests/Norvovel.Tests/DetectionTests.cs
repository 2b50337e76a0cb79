// Pieces placed as three touches are recognised by the new detection (DetectionTest's
// read-out) and the legacy one (AreaReadingPieces), with the tolerances, orientations and per-app tables
// those rest on; the menu shows the panel of the detection's state.
using System;
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Detection;
using Selbenix.M_Detection.Core;
using UnityEngine;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// Each test drives the engine with fake touches, frame by frame. It then reads the
    /// DetectionTest scene's read-out, the log, or an analyser's result directly. Piece sizes are
    /// in millimetres and positions in screen pixels.
    /// </summary>
    public class DetectionTests
    {
        #region Touches

        /// <summary>
        /// Millimetres per screen pixel, used to turn piece sizes into pixel offsets; a 27 mm side
        /// spans 27 / 0.1133 ≈ 238.3 px.
        /// </summary>
        private const float MM_PER_PIXEL = 0.1133f;

        /// <summary>Three feet: a shortest side d1 from (x, y), the third foot l1 from the first and l2 from the second; turned by rotation degrees.</summary>
        internal static Vector2[] triangle(float d1, float l1, float l2, float x, float y, float rotation = 0)
        {
            // The third foot is where a circle of radius l1 around the first foot meets one of
            // radius l2 around the second, above the base. For letter(27, true, 34), cx = 27² / 54
            // = 13.5 and the height is √(34² − 13.5²) ≈ 31.2 mm. If the sides cannot close a
            // triangle, the square root is taken of a negative and gives NaN.
            float cx = (l1 * l1 - l2 * l2 + d1 * d1) / (2 * d1);
            // The first foot lands exactly on (x, y), and the piece turns about it.
            return at(x, y, rotation, new Vector2(0, 0), new Vector2(d1, 0), new Vector2(cx, Mathf.Sqrt(l1 * l1 - cx * cx)));
        }

        /// <summary>A letter-type piece: long sides d2 and d2 (iso) or d2 and d2 + 4.</summary>
        internal static Vector2[] letter(float d1, bool iso, float d2, float x, float y, float rotation = 0) =>
            triangle(d1, d2, iso ? d2 : d2 + 4, x, y, rotation);

        /// <summary>A number piece: a 26 mm base and a foot at rho mm and theta degrees from its middle.</summary>
        private static Vector2[] number(float rho, float theta, float x, float y, float rotation = 0, float baseSize = 26) =>
            at(x, y, rotation, new Vector2(-baseSize / 2, 0), new Vector2(baseSize / 2, 0),
                new Vector2(rho * MathF.Cos(theta * MathF.PI / 180), rho * MathF.Sin(theta * MathF.PI / 180)));

        /// <summary>
        /// Turns each millimetre point by the standard rotation matrix about the origin, divides it
        /// by the scale and shifts it to (x, y). For number(42, 72, 400, 500), the foot at (12.98,
        /// 39.94) mm lands near (514.6, 852.5) px.
        /// </summary>
        private static Vector2[] at(float x, float y, float rotation, params Vector2[] mm)
        {
            float c = MathF.Cos(rotation * MathF.PI / 180), s = MathF.Sin(rotation * MathF.PI / 180);
            return mm.Select(p => new Vector2(x + (p.x * c - p.y * s) / MM_PER_PIXEL, y + (p.x * s + p.y * c) / MM_PER_PIXEL)).ToArray();
        }

        /// <summary>
        /// Puts all pieces' feet down together as one frame's touches; a call with no pieces lifts
        /// every finger, which is how the tests lift a piece.
        /// </summary>
        internal static void touch(params Vector2[][] pieces)
        {
            Input.SetTouches(pieces.SelectMany(p => p).ToList());
            // Advances exactly one frame, so the detection has seen the touches before any
            // assertion.
            Engine.Frame();
        }

        /// <summary>The touches of one frame as an analyser takes them, a finger each.</summary>
        private static Touch[] fingers(IEnumerable<Vector2> points) => points.Select((p, i) => new Touch { fingerId = i, position = p }).ToArray();

        /// <summary>
        /// The detection's read-out, the text of the object named Read; it is empty once nothing is
        /// on the screen.
        /// </summary>
        private static string read => Game.text("Read");

        #endregion

        #region New detection

        [Fact]
        public void PieceIsReadOnceWhileDownAndLeavesOnLift()
        {
            Game.start(scene: "DetectionTest");
            touch(letter(27, true, 34, 300, 400));
            // Holding the piece for 0.2 s must neither change nor clear the read-out.
            Engine.Run(0.2f);
            Assert.Equal("A", read);
            touch();
            Assert.Equal("", read);
            // Putting the same piece back reads it again at once, yet the first-piece analytics
            // event is logged only for the first placement.
            touch(letter(27, true, 34, 300, 400));
            Assert.Equal("A", read);
            Assert.Single(Game.logged("analytics Amplitude FirstPieceDetected"));
        }

        [Fact]
        public void TwoPiecesAreReadTogetherAndTwoTouchesAreNoise()
        {
            Game.start(scene: "DetectionTest");
            // The two pieces are 500 px apart vertically, and both ids appear together in the
            // read-out.
            touch(letter(27, true, 34, 300, 400), letter(18, false, 30, 300, 900));
            Assert.Equal("Ap", read);
            // Two feet of one piece are not a piece, so the read-out stays empty.
            touch(letter(27, true, 34, 300, 400).Take(2).ToArray());
            Assert.Equal("", read);
        }

        [Theory]
        [InlineData(NorvovelAppString.DIXD, "7")]
        [InlineData(NorvovelAppString.SHAPETOGETHER, "circle")]
        [InlineData(NorvovelAppString.KK, "sch")]
        [InlineData(NorvovelAppString.LORRENIX, "igh")]
        [InlineData(NorvovelAppString.VOCA, "a")]
        public void EachAppReadsItsOwnPieces(NorvovelAppString app, string id)
        {
            // The same three-foot geometry stands for a different piece in each app, so each case
            // places only the piece of its own app; letter(20, true, 25) is the circle of the
            // shape app.
            var pieces = new Dictionary<string, Vector2[]>
            {
                { "7", number(42, 72, 400, 500) },
                { "circle", letter(20, true, 25, 300, 400) },
                { "sch", letter(30, true, 55, 300, 400) },
                { "igh", letter(25, false, 50, 300, 400) },
                { "a", letter(15, false, 22, 300, 400) },
            };
            // The letter app in lower case has its own product type
            Game.start(app, () => PlayerPrefs.SetInt("display_letter_uppercase", 0), "DetectionTest");
            touch(pieces[id]);
            Assert.Equal(id, read);
        }

        /// <summary>
        /// Each lower-case pair is one piece turned 180 degrees (111 and 291, 145 and 325) and read
        /// as two letters; the upper-case P at 180 degrees still reads P.
        /// </summary>
        [Theory]
        [InlineData(18, false, 34, 111, "d")]
        [InlineData(18, false, 34, 291, "p")]
        [InlineData(15, true, 38, 145, "q")]
        [InlineData(15, true, 38, 325, "b")]
        [InlineData(24, false, 34, 180, "P")]
        public void UpsideDownLettersAreTurnedOverOnlyForTheirLowerCase(float d1, bool iso, float d2, float rotation, string id)
        {
            Game.start(scene: "DetectionTest");
            touch(letter(d1, iso, d2, 1400, 600, rotation));
            Engine.Run(0.2f);
            Assert.Equal(id, read);
            touch();
            Assert.Equal("", read);
        }

        /// <summary>
        /// The same number piece reads 9 when turned by 159 degrees and 6 when upright.
        /// </summary>
        [Theory]
        [InlineData(159, "9")]
        [InlineData(0, "6")]
        public void UpsideDownSixAndNineAreTurnedOver(float rotation, string id)
        {
            Game.start(NorvovelAppString.DIXD, scene: "DetectionTest");
            touch(number(46, 99, 1400, 600, rotation));
            Assert.Equal(id, read);
        }

        [Theory]
        [InlineData(1.4f, 0f, 0f, "A")]
        [InlineData(1.6f, 0f, 0f, "W")]
        [InlineData(0f, 2f, 0f, "")]
        [InlineData(0f, 0f, 2.1f, "M")]
        public void LetterSidesMatchWithinTheirTolerances(float shortSide, float isoGap, float longSides, string id)
        {
            Game.start(scene: "DetectionTest");
            // The long sides get −isoGap/2 and +isoGap/2, so their mean stays 34 + longSides. A
            // short side 1.4 mm longer still reads A, while 1.6 mm reads W. Long sides of 33 and
            // 35 read nothing, and both at 36.1 read M.
            touch(triangle(27 + shortSide, 34 + longSides - isoGap / 2, 34 + longSides + isoGap / 2, 300, 400));
            Assert.Equal(id, read);
        }

        [Theory]
        [InlineData(21.9f, 5.9f, "S")]
        [InlineData(21.9f, 6.1f, "")]
        public void NonIsoscelesLettersNeedAGapBetweenTwoAndSix(float shortSide, float gap, string id)
        {
            Game.start(scene: "DetectionTest");
            // The long sides straddle 32 mm. A 5.9 gap gives 29.05 and 34.95 and reads S; a 6.1
            // gap gives 28.95 and 35.05 and reads nothing. Only the upper bound of the gap is
            // tried here.
            touch(triangle(shortSide, 30 + 2 - gap / 2, 30 + 2 + gap / 2, 300, 400));
            Assert.Equal(id, read);
        }

        [Theory]
        [InlineData(26f, 42f, 72f, "7")]
        [InlineData(28.3f, 42f, 72f, "")]
        [InlineData(26f, 44.1f, 72f, "")]
        [InlineData(26f, 42f, 76.6f, "")]
        public void NumbersMatchByBaseDistanceAndAngle(float baseSize, float rho, float theta, string id)
        {
            Game.start(NorvovelAppString.DIXD, scene: "DetectionTest");
            // The piece is turned 37 degrees and still matches, so orientation plays no part. A
            // base 2.3 mm longer, a foot 2.1 mm further or an angle 4.6 degrees wider each reads
            // nothing.
            touch(number(rho, theta, 400, 500, 37, baseSize));
            Assert.Equal(id, read);
        }

        /// <summary>
        /// The callback fires for every three-finger candidate, recognised or not. One letter with
        /// three strays gives two candidates, and two numbers give two. Four strays give all C(4,3)
        /// = 4 triangles and no piece.
        /// </summary>
        [Theory]
        [InlineData(NorvovelAppString.VOCA, "letter", "A", 2)]
        [InlineData(NorvovelAppString.DIXD, "number", "77", 2)]
        [InlineData(NorvovelAppString.VOCA, "shape", "", 4)]
        public void EachCandidateIsAnalysedOnceWithItsOwnThreeTouches(NorvovelAppString app, string analyser, string ids, int candidates)
        {
            Game.start(app, scene: "DetectionTest");
            // The cast gives the conditional expression a common type.
            var analyse = analyser == "letter" ? new LetterPieceAnalyse() : analyser == "number" ? new NumberPieceAnalyse() : (AbstractPieceAnalyse)new ShapePieceAnalyse();
            var seen = new List<int[]>();
            // Records the finger ids each call received.
            analyse.callbackOnPieceRecognized += (touches, piece, type) => seen.Add(touches.Select(t => t.fingerId).ToArray());
            // Stray fingers far apart: every triangle of them is a candidate that no table holds
            var strays = new[] { new Vector2(1400, 300), new Vector2(1500, 900), new Vector2(1700, 500), new Vector2(1000, 700) };
            var frame = fingers(analyser == "letter" ? letter(27, true, 34, 300, 400).Concat(strays.Take(3))
                : analyser == "number" ? number(42, 72, 400, 500).Concat(number(42, 72, 1200, 500)) : strays);
            Assert.Equal(ids, string.Concat(analyse.getDetectedPiecesFromRealTouches(frame).Select(p => p.id)));
            Assert.Equal(candidates, seen.Count);
            // Every candidate holds three different fingers.
            Assert.All(seen, touched => Assert.Equal(3, touched.Distinct().Count()));
            // Each candidate's ids are sorted and the distinct sets counted, which shows no group
            // of three was analysed twice.
            Assert.Equal(candidates, seen.Select(touched => string.Join(",", touched.OrderBy(f => f))).Distinct().Count());
        }

        #endregion

        #region Legacy reading by area

        [Fact]
        public void AreaReadsThePieceOnItAndLeavesOnLift()
        {
            Game.start(scene: "AreaReading");
            touch(letter(27, true, 34, 300, 400));
            touch();
            touch();
            // The read entries are put before the leave entries in the compared array. This checks
            // for exactly one read of the piece and one leave after it was lifted over two empty
            // frames, not for their order in the log.
            Assert.Equal(new[] { "read LeftArea 65 A", "leave LeftArea" }, Game.logged("read ").Concat(Game.logged("leave ")).ToArray());
        }

        [Theory]
        [InlineData(NorvovelAppString.DIXD, 159, "read LeftArea 9 9")]
        [InlineData(NorvovelAppString.DIXD, 0, "read LeftArea 6 ")]
        [InlineData(NorvovelAppString.LORRENIX, 0, "read LeftArea 32 sh")]
        public void AreaReadsNumbersTurnedAndThePhonicsGraphemes(NorvovelAppString app, float rotation, string expected)
        {
            Game.start(app, scene: "AreaReading");
            touch(app == NorvovelAppString.DIXD ? number(46, 99, 400, 500, rotation) : letter(30, true, 55, 300, 400));
            Engine.Run(0.1f);
            // Exactly one read entry is logged per placement. The upright 6 in DIXD ends with an
            // empty field, where the turned 9 ends with its id.
            Assert.Equal(new[] { expected }, Game.logged("read "));
        }

        [Theory]
        [InlineData(45f, 70f, "etoile")]
        [InlineData(400f, 600f, "")]
        public void LegacyShapeIsRefusedOnlyWithAnotherTouchBetweenItsFeet(float x, float y, string shape)
        {
            // A finger at the screen's corner, or one between the feet of the star (a 26 mm base, its foot at 38 mm and 90 degrees)
            var (previous, found) = (new List<Piece>(), new List<Piece>());
            // The star's base sits at y 500 px, about 114.7 px on either side of x 400, and its
            // foot about 335.4 px above. So (400, 600) lies between the feet and the star is
            // refused, while a finger at (45, 70) leaves it read.
            new AnalyseShapes(MM_PER_PIXEL, MM_PER_PIXEL).analyseTouchsShapes(ref previous, fingers(number(38, 90, 400, 500).Append(new Vector2(x, y))),
                ref found, new ConfigShape().createPiece());
            Assert.Equal(shape, string.Concat(found.Select(p => p.nomForme)));
        }

        [Fact]
        public void AnimalsBeyondTenTouchesAreNotReadAndDoNotCrash()
        {
            // Four equilateral 30 mm triangles, 400 px apart, make twelve touches, over ten; the
            // analyser must return an empty list without throwing.
            var frame = fingers(Enumerable.Range(0, 4).SelectMany(i => triangle(30, 30, 30, 300 + 400 * i, 400)));
            Assert.Empty(new AnalyseAnimals(new ConfigAnimals().createPiece()).DetectPieces(frame));
        }

        #endregion

        #region Detection status

        [Theory]
        [InlineData("samsung SM-T580", 1920, false, null)]
        [InlineData("Unknown Tablet", 1920, false, "PanelNoInternet")]
        [InlineData("Unknown Tablet", 1920, true, "PanelNotSet")]
        [InlineData("samsung SM-T280", 1280, true, "PanelNotCompatible")]
        public void MenuShowsThePanelOfTheDetectionState(string model, int width, bool online, string panel)
        {
            // The real device model and screen size are kept so the finally block can put them
            // back for the other tests.
            var (device, screen) = (SystemInfo.deviceModel, (Screen.width, Screen.height));
            (SystemInfo.deviceModel, Screen.width, Screen.height) = (model, width, width * 10 / 16);
            // The faked height is width × 10 / 16, so 1920 gives 1200 and 1280 gives 800; the
            // account server is then set online or offline for the case.
            AccountServer.online(online);
            try
            {
                Game.start(NorvovelAppString.SHAPETOGETHER);
                // 2.1 s takes the app past its splash scene to the Menu.
                Engine.Run(2.1f);
                Assert.Equal("Menu", Engine.sceneName);
                // A known model at 1920 shows no panel. An unknown model shows the no-internet
                // panel offline and the not-set panel online. A known model at 1280 shows the
                // not-compatible panel.
                Assert.Equal(panel == null ? new string[0] : new[] { panel }, Play.Host.panels().ToArray());
                // Only a real scale is saved, for the legacy reading
                Assert.Equal(panel == null, PlayerPrefs.HasKey("largeur_pixel"));
            }
            finally
            {
                (SystemInfo.deviceModel, (Screen.width, Screen.height)) = (device, screen);
                // Leaves the account server offline after every case.
                AccountServer.online(false);
            }
        }

        #endregion
    }
}
