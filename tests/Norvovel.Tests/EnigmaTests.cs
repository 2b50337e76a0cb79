// The ShapeTogether games as Play builds them, opened from the Menu after the characters are
// dragged to the players' places, played with pieces placed as three touches on the players' stamp boxes; and
// the rules the games rest on: faces shown in turn, input closed while a round changes or before the game is
// set up, restarts, winners known before the end screen, the train's end, a replay after a lost round, and a
// game woken again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Play;
using Selbenix.Enigma;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// Each test starts the ShapeTogether app and moves it on with Engine.Run for game time and
    /// place for pieces. It then checks the games' models, the log of animations and sounds, and
    /// the texts and images that Host reports.
    /// </summary>
    public class EnigmaTests
    {
        #region Playing

        /// <summary>The ShapeTogether pieces: shortest side d1, long side d2 (mm), both long sides equal (iso) or the second 4 mm longer.</summary>
        private static readonly Dictionary<string, (float d1, float d2, bool iso)> pieces = new Dictionary<string, (float, float, bool)>
        {
            // Colour pieces are keyed by colour id and outline pieces by shape name plus _line,
            // which is how the tests pick a piece from a target. Several pairs share d1 and d2 and
            // differ only in iso, such as square (25, 35, true) and purple (25, 35, false), so the
            // 4 mm gap alone tells them apart.
            ["circle"] = (20, 25, true), ["oval"] = (20, 25, false), ["square"] = (25, 35, true), ["rectangle"] = (25, 30, false),
            ["triangle"] = (15, 40, true), ["diamond"] = (15, 20, false), ["pentagon"] = (15, 35, false), ["hexagon"] = (20, 35, false),
            ["circle_line"] = (20, 30, false), ["oval_line"] = (25, 30, true), ["square_line"] = (15, 25, true), ["rectangle_line"] = (15, 30, false),
            ["triangle_line"] = (15, 25, false), ["diamond_line"] = (30, 35, false), ["pentagon_line"] = (15, 20, true), ["hexagon_line"] = (30, 40, true),
            ["red"] = (15, 35, true), ["green"] = (20, 40, true), ["blue"] = (15, 30, true), ["yellow"] = (25, 40, true),
            ["orange"] = (20, 30, true), ["purple"] = (25, 35, false), ["pink"] = (20, 35, true), ["brown"] = (30, 35, true),
        };

        /// <summary>Places the piece with its middle at (x, y) screen pixels, then lifts it.</summary>
        private static void place(string id, float x, float y)
        {
            var (d1, d2, iso) = pieces[id];
            // For circle, cx = (625 − 625 + 400) / 40 = 10 and cy = √(625 − 100) ≈ 22.9 mm.
            float l2 = iso ? d2 : d2 + 4, cx = (d2 * d2 - l2 * l2 + d1 * d1) / (2 * d1), cy = Mathf.Sqrt(d2 * d2 - cx * cx);
            var feet = new[] { new Vector2(0, 0), new Vector2(d1, 0), new Vector2(cx, cy) };
            // The feet are centred on their mean, so (x, y) is the piece's middle rather than a
            // foot; the circle's middle is at (10, 7.64) mm.
            Vector2 middle = (feet[0] + feet[1] + feet[2]) / 3;
            // Uses the same 0.1133 mm per pixel as the detection tests, with no rotation.
            Input.SetTouches(feet.Select(f => new Vector2(x, y) + (f - middle) / 0.1133f).ToList());
            Engine.Frame();
            // Lifting in the next frame makes every call a separate placement, so pieces from two
            // calls are never on the screen together.
            Input.SetTouches(new Vector2[0]);
            Engine.Frame();
        }

        // The players' stamp boxes
        private const float LEFT = 300, RIGHT = 1620, BOTTOM = 300, TOP = 900;

        /// <summary>From the start to the game's scene by the Menu, the characters dragged to the places; the tutorial off unless asked.</summary>
        private static T open<T>(string game, bool tutorial = false, params string[] places) where T : ActivityController
        {
            Game.start(NorvovelAppString.SHAPETOGETHER, () => PlayerPrefs.SetInt("enigma_tutorial_on", tutorial ? 1 : 0));
            // 2.1 s passes the splash to the Menu.
            Engine.Run(2.1f);
            Assert.True(Host.click("Btn" + game));
            // One frame lets the game's scene load before any dragging.
            Engine.Frame();
            string[] characters = { "CharacterFox", "CharacterBear", "CharacterOwl", "CharacterFrog" };
            // Characters go in the fixed order fox, bear, owl, frog, the i-th to the i-th place; a
            // place dragged to twice keeps the later character.
            for (int i = 0; i < places.Length; i++) Assert.True(Host.drag(characters[i], "Drop" + places[i]));
            // Gives null while the Game object is not active, as when both characters went to the
            // same place.
            return GameObject.Find("Game")?.GetComponent<T>();
        }

        /// <summary>
        /// Two-player games put the fox on the left place and the bear on the right.
        /// </summary>
        private static T open<T>(string game, bool tutorial = false) where T : ActivityController => open<T>(game, tutorial, "Left", "Right");

        private static string[] logged(string prefix) => Engine.log.Where(l => l.StartsWith(prefix)).ToArray();

        /// <summary>
        /// Null while no end panel is shown, so Assert.Empty(winners) also demands the end screen.
        /// Each TxtWinner text gives the part between its nine-letter prefix and the colon, so
        /// "TxtWinnerLeft: …" gives Left.
        /// </summary>
        private static string[] winners => GameObject.Find("PanelEnd") == null ? null
            : Host.texts().Where(t => t.StartsWith("TxtWinner")).Select(t => t.Substring(9, t.IndexOf(':') - 9)).ToArray();

        /// <summary>
        /// A target's colour id is the key of its colour piece in pieces.
        /// </summary>
        private static string colorOf(ColorShapeCombination c) => c.EnigmaColor.Id;

        #endregion

        #region Character selection and the Menu

        [Fact]
        public void CharacterSelectionWakesTheGameWithTheLastChoiceOfEachPlace()
        {
            // Fox and then bear both go to the left place, so no game is woken yet and the place
            // shows the bear.
            var game = open<FunnyFacesController>("FunnyFaces", false, "Left", "Left");
            Assert.Null(GameObject.Find("Game"));
            Assert.Equal("bear", GameObject.Find("DropLeft").GetComponent<Image>().sprite.name);
            // Filling the right place wakes the game and removes the character panel.
            Assert.True(Host.drag("CharacterOwl", "DropRight"));
            game = GameObject.Find("Game").GetComponent<FunnyFacesController>();
            Assert.Null(GameObject.Find("PanelCharacters"));
            Assert.Equal(new[] { "bear", "owl" }, game.View.PlayerComponents.Select(p => p.character.GetComponent<Animator>().runtimeAnimatorController.name));
        }

        [Fact]
        public void MenuOpensEachGameOnItsCharacterSelection()
        {
            Game.start(NorvovelAppString.SHAPETOGETHER);
            Engine.Run(2.1f);
            Assert.True(Host.click("BtnFunnyFaces"));
            Engine.Frame();
            // The Menu's button loads the game's scene in one frame, and that scene opens on the
            // character panel.
            Assert.Equal(new[] { "SplashscreenEnigma", "Menu", "FunnyFaces" }, Game.scenes);
            Assert.NotNull(GameObject.Find("PanelCharacters"));
        }

        [Fact]
        public void AGameStartedByItsNameReadsThePieces()
        {
            // Starting straight in the game's scene skips the Menu, and 5.5 s passes the intro.
            // The shake shows the red piece was read and judged.
            Game.start(NorvovelAppString.SHAPETOGETHER, () => PlayerPrefs.SetInt("enigma_tutorial_on", 0), "HungryForShapes");
            Assert.True(Host.drag("CharacterFox", "DropLeft"));
            Assert.True(Host.drag("CharacterBear", "DropRight"));
            Engine.Run(5.5f);
            place("red", LEFT, BOTTOM);
            Assert.Contains("anim StampBoxLeft triggerShake", Engine.log);
        }

        #endregion

        #region FunnyFaces

        [Fact]
        public void FunnyFacesHangsAFaceForEachColourAndShapeFoundThenEnds()
        {
            var game = open<FunnyFacesController>("FunnyFaces");
            Engine.Run(2.5f);
            for (int round = 1; round <= 3; round++)
            {
                ColorShapeCombination target = game.Model.CombinationToFind;
                // The wrong piece is neither the target's colour nor any piece whose id starts
                // with its shape name, so it is neither the shape nor its outline.
                string wrong = pieces.Keys.First(id => id != colorOf(target) && !id.StartsWith(target.Shape.ShapeName));
                place(wrong, RIGHT, BOTTOM);
                Assert.Contains("anim StampBoxRight triggerShake", Engine.log);
                Engine.Run(0.6f);
                // The left player places the colour and the right player the shape's outline; the
                // round counts once both are found.
                place(colorOf(target), LEFT, BOTTOM);
                place(target.Shape.ShapeName + "_line", RIGHT, BOTTOM);
                Assert.Equal(round, game.Model.IterationIndex);
                // 5 s lets the face be hung and the next round begin. Clearing the log keeps the
                // next round's shake check from matching an old line.
                Engine.Run(5);
                Engine.log.Clear();
            }
            // Three found combinations end the game on the end panel with no winner named, and
            // each player gets an end image.
            Assert.Empty(winners);
            Assert.Equal(new[] { "fox_end", "bear_end" }, Host.images().Where(i => i.StartsWith("EndCharacter")).Select(i => i.Split(": ")[1]));
        }

        [Fact]
        public void FacesAreShownLeastShownFirstWithTheirSprites()
        {
            open<FunnyFacesController>("FunnyFaces");
            var faces = GameObject.Find("Game").GetComponent<FacesManager>();
            // The first two calls give different faces, and the third gets one whose count of
            // showings is already 2.
            Face first = faces.getFace("circle"), second = faces.getFace("circle"), third = faces.getFace("circle");
            Assert.NotEqual(first.stringEyesOpen, second.stringEyesOpen);
            Assert.Equal(2, third.numberApparition);
            // Both sprites of a returned face are loaded.
            Assert.NotNull(second.spriteEyesOpen);
            Assert.NotNull(second.spriteEyesClosed);
        }

        [Fact]
        public void PiecesDuringTheRoundChangeAreNotJudged()
        {
            var game = open<FunnyFacesController>("FunnyFaces");
            Engine.Run(2.5f);
            ColorShapeCombination target = game.Model.CombinationToFind;
            // The right player places the plain shape rather than its outline here, and the first
            // round still counts.
            place(colorOf(target), LEFT, BOTTOM);
            place(target.Shape.ShapeName, RIGHT, BOTTOM);
            // The next combination is already picked; placing it while the face is hung does nothing
            target = game.Model.CombinationToFind;
            place(colorOf(target), LEFT, BOTTOM);
            place(target.Shape.ShapeName, RIGHT, BOTTOM);
            Assert.Equal(1, game.Model.IterationIndex);
        }

        #endregion

        #region HungryForShapes

        [Fact]
        public void HungryForShapesFeedsTheFirstRightPieceAndNamesTheBestFeeder()
        {
            var game = open<HungryForShapesController>("HungryForShapes");
            // 5.5 s passes the monster's intro.
            Engine.Run(5.5f);
            for (int round = 1; round <= 3; round++)
            {
                string shape = game.Model.ShapeToFind.ShapeName;
                // The monster's mouth image names the shape to find.
                Assert.Contains("monsterImgMouth: mouth_" + shape, Host.images());
                place(shape, LEFT, BOTTOM); // the left player places outlines
                Assert.Contains("anim StampBoxLeft triggerShake", Engine.log);
                Engine.Run(0.6f);
                // Rounds 1 and 3 go to the left player's outline and round 2 to the right player's
                // plain shape, so the left player feeds twice and is the only winner.
                place(round == 2 ? shape : shape + "_line", round == 2 ? RIGHT : LEFT, BOTTOM);
                Assert.Equal(round, game.Model.IterationIndex);
                Engine.Run(5);
                Engine.log.Clear();
            }
            Assert.Equal(new[] { "Left" }, winners);
        }

        [Fact]
        public void APieceDuringTheIntroIsIgnored()
        {
            // Console output is captured so that any line with [exception] written during the
            // intro fails the test, with the whole output as the message; the old writer is
            // restored in finally.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                open<HungryForShapesController>("HungryForShapes");
                // One second is still inside the intro that the other tests wait 5.5 s for.
                Engine.Run(1);
                place("circle", LEFT, BOTTOM);
                Assert.True(!output.ToString().Contains("[exception]"), output.ToString());
                // No stamp box reacted to the piece.
                Assert.Empty(logged("anim StampBox"));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void RestartInMidGameStartsAgainAtTheFirstRound()
        {
            var game = open<HungryForShapesController>("HungryForShapes");
            Engine.Run(5.5f);
            // The right player's plain shape ends round 1.
            place(game.Model.ShapeToFind.ShapeName, RIGHT, BOTTOM);
            Engine.Run(5);
            Assert.Equal(1, game.Model.IterationIndex);
            // ChangeState(null) restarts the game in mid-round, and the round count goes back to
            // 0.
            game.ChangeState(null);
            Assert.Equal(0, game.Model.IterationIndex);
        }

        #endregion

        #region TrainOfShapes

        [Fact]
        public void TrainOfShapesScoresTheFrontWagonAndEndsWhenTheTrainHasPassed()
        {
            var game = open<TrainOfShapesController>("TrainOfShapes");
            // Counts the onActivityEnd calls.
            int ended = 0;
            game.onActivityEnd += () => ended++;
            Engine.Run(2.5f);
            ColorShapeCombination target = game.Model.FunnyFaceWagonComponentToFind.colorShapeCombination;
            // Any colour other than the target's is shaken at the left stamp box.
            place(colorOf(target) == "red" ? "blue" : "red", LEFT, BOTTOM);
            Assert.Contains("anim StampBoxLeft triggerShake", Engine.log);
            Engine.Run(0.6f);
            place(colorOf(target), LEFT, BOTTOM);
            // Colour at the left and plain shape at the right take the front wagon, and the first
            // progress point turns good.
            place(target.Shape.ShapeName, RIGHT, BOTTOM);
            Assert.Equal(1, game.Model.IterationIndex);
            Assert.Contains("Point1: progressBarGoodPointSprite", Host.images());
            // 30 s lets the rest of the train pass unfound; the end fires once, and the end panel
            // names no winner.
            Engine.Run(30);
            Assert.Equal(1, ended);
            Assert.Empty(winners); // a wagon went by unfound
            Engine.log.Clear();
            // After the end, a piece at the left stamp box brings no animation, so input is
            // closed.
            place("red", LEFT, BOTTOM);
            Assert.Empty(logged("anim StampBoxLeft"));
        }

        [Fact]
        public void ALostWagonTakesWhatWasFoundForItAway()
        {
            var game = open<TrainOfShapesController>("TrainOfShapes");
            Engine.Run(2.5f);
            // Only the colour is found for the front wagon, and the next loop waits in 0.5 s steps
            // until a point is set as that wagon goes by.
            place(colorOf(game.Model.FunnyFaceWagonComponentToFind.colorShapeCombination), LEFT, BOTTOM);
            while (game.Model.NumberPointsSet == 0) Engine.Run(0.5f);
            // The shape of the wagon now in front does not finish it, so the colour found for the
            // lost wagon was dropped.
            place(game.Model.FunnyFaceWagonComponentToFind.colorShapeCombination.Shape.ShapeName, RIGHT, BOTTOM);
            Assert.Equal(0, game.Model.IterationIndex);
        }

        #endregion

        #region RememberTheSequence

        /// <summary>
        /// The model's outlines go on the top boxes at x 360, 960 and 1560, and the copy goes on
        /// the bottom boxes at the same x.
        /// </summary>
        private static void remember(string[] model, string[] copy)
        {
            for (int i = 0; i < 3; i++) place(model[i] + "_line", 360 + 600 * i, TOP);
            // 10.5 s passes before the copy is placed.
            Engine.Run(10.5f);
            for (int i = 0; i < 3; i++) place(copy[i], 360 + 600 * i, BOTTOM);
            // 11 s lets the copy be judged and the end panel be shown.
            Engine.Run(11);
        }

        [Fact]
        public void RememberTheSequenceNamesTheCopierWhenTheCopyMatches()
        {
            open<RememberTheSequenceController>("RememberTheSequence");
            Engine.Run(2.5f);
            // A colour piece on the first model box is shaken, since the model takes outlines.
            place("red", 360, TOP);
            Assert.Contains("anim StampBoxModel1 triggerShake", Engine.log);
            Engine.Run(0.6f);
            remember(new[] { "circle", "square", "triangle" }, new[] { "circle", "square", "triangle" });
            // A matching copy plays the right sound and names the right player as the only winner.
            Assert.Contains("clip soundRight", Engine.log);
            Assert.Equal(new[] { "Right" }, winners);
        }

        [Fact]
        public void AfterALostRoundARightCopyWinsAgain()
        {
            open<RememberTheSequenceController>("RememberTheSequence");
            Engine.Run(2.5f);
            string[] model = { "circle", "square", "triangle" };
            // The third piece of the copy is a hexagon, so the left player wins this round.
            remember(model, new[] { "circle", "square", "hexagon" });
            Assert.Equal(new[] { "Left" }, winners);
            // Played again with the same model, a right copy names the right player again.
            remember(model, model);
            Assert.Equal(new[] { "Right" }, winners);
        }

        #endregion

        #region FourPlayersGame

        [Fact]
        public void FourPlayersGameGivesAKeyPerCombinationAndTheChestToTheFirstTeamWithTwo()
        {
            // Team 1 holds the two left places, since its winners are BottomLeft and TopLeft.
            var game = open<FourPlayersGameController>("FourPlayersGame", false, "BottomLeft", "TopLeft", "BottomRight", "TopRight");
            Engine.Run(1);
            for (int key = 1; key <= 2; key++)
            {
                Engine.log.Clear();
                ColorShapeCombination target = game.Model.Team1.ColorShapeCombination;
                // The wrong colour is chosen against team 2's target and placed on the top right
                // box, which shakes.
                place(colorOf(game.Model.Team2.ColorShapeCombination) == "red" ? "blue" : "red", RIGHT, TOP);
                Assert.Contains("anim StampBoxTopRight triggerShake", Engine.log);
                Engine.Run(0.6f);
                // Team 1's colour goes to the bottom left box and its outline to the top left box,
                // and each such pair earns one key.
                place(colorOf(target), LEFT, BOTTOM);
                place(target.Shape.ShapeName + "_line", LEFT, TOP);
                Assert.Equal(key, game.Model.Team1.NumberValidations);
                Engine.Run(1);
            }
            // 5 s lets the keys go to the locks. Two keys end the game with team 1's places as
            // winners and a single ActivityEnd analytics event.
            Engine.Run(5);
            Assert.Contains("anim keysTeam1 triggerKeysToLocks", Engine.log);
            Assert.Equal(new[] { "BottomLeft", "TopLeft" }, winners);
            Assert.Single(Game.logged("analytics Amplitude ActivityEnd {ActivityName=FourPlayersGame, TimeSpent="));
        }

        #endregion

        #region Letter-sequence base

        [Fact]
        public void WrongPiecesBringTheHelpIntoThePlayersBoxAndOtherPlacesReadNothing()
        {
            var game = open<FunnyFacesController>("FunnyFaces");
            Engine.Run(2.5f);
            ColorShapeCombination target = game.Model.CombinationToFind;
            // The screen's middle is on no stamp box, so the right colour there is not counted.
            place(colorOf(target), 960, 600); // on no stamp box
            Assert.False(game.Model.IsColorFound);
            string wrong = colorOf(target) == "red" ? "blue" : "red";
            place(wrong, LEFT, BOTTOM);
            Engine.Run(0.6f);
            // After a wrong piece, the left content shows an image of the target's colour and the
            // left stamp box flashes.
            Assert.Contains(Host.images(), i => i.StartsWith("ContentLeft: " + colorOf(target) + " "));
            Assert.True(game.View.PlayerComponents[0].stampBox.GetComponent<Animator>().GetBool("isFlashing"));
        }

        [Fact]
        public void AGameWokenAgainSetsUpOnce()
        {
            open<FunnyFacesController>("FunnyFaces");
            GameObject root = GameObject.Find("Game");
            // The game object is deactivated after setup and activated again. With the log cleared
            // in between, the show-combination sound is then logged exactly once.
            root.SetActive(false);
            Engine.log.Clear();
            root.SetActive(true);
            Engine.Run(2.5f);
            Assert.Single(logged("clip soundShowCombination"));
        }

        #endregion
    }
}
