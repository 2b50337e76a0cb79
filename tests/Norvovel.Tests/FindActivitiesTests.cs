// The literacy activities that ask the child to find and recognise, each started from
// the simulator (or its free-play scene) and played with pieces, taps and drags; the rules they rest on (case of the
// graphemes, help after three wrong answers, pieces upside down, the loop of a Discovery activity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Play;
using Selbenix.M_Literacy;
using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Activities.Discovery;
using Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound;
using Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme;
using Selbenix.M_Literacy.Activities.ISpy;
using Selbenix.M_Literacy.Activities.WhatDoYou;
using Selbenix.M_Literacy.Activities.WhatIs;
using Selbenix.M_Literacy.Sequencer;
using Selbenix.M_Localization;
using UnityEngine;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// Each test starts an activity and plays it as a child would, by stamping pieces, tapping or
    /// dragging, then checks Engine.log entries such as "clip …" and "anim …" and whether the
    /// PanelData end panel exists.
    /// </summary>
    public class FindActivitiesTests
    {
        #region Helpers

        /// <summary>The pieces (d1, iso, d2 in mm) of the letter app and of KK/LORRENIX.</summary>
        private static readonly Dictionary<string, (float, bool, float)> letters = new Dictionary<string, (float, bool, float)>
        {
            { "A", (27, true, 34) }, { "C", (24, false, 30) }, { "E", (24, true, 42) }, { "H", (27, false, 30) }, { "K", (24, false, 42) }, { "P", (24, false, 34) },
        };
        /// <summary>
        /// These are the lowercase and multi-letter pieces, in the same (d1, iso, d2) form as
        /// letters. stamp falls back to this table for any grapheme that is not a key of letters,
        /// so a grapheme found in neither table throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, (float, bool, float)> phonics = new Dictionary<string, (float, bool, float)>
        {
            { "a", (20, true, 25) }, { "c", (15, false, 35) }, { "h", (15, false, 25) }, { "k", (15, false, 30) }, { "igh", (25, false, 50) },
            { "ch", (35, true, 55) }, { "sh", (30, true, 55) },
        };

        /// <summary>The simulator of that app, the activity picked with its graphemes (and a grapheme position button) and started.</summary>
        private static void simulate(string activity, string graphemes, NorvovelAppString app = NorvovelAppString.VOCA, string position = null)
        {
            // SequenceLauncher.currentSequence is static, so a sequence left by an earlier test
            // would still be set. Setting it back to null through reflection makes every simulate
            // start from no sequence.
            typeof(SequenceLauncher).GetProperty("currentSequence").SetValue(null, null);
            Game.startUnlocked(app, scene: "Sequencer");
            // Host.select and Host.type return false when they cannot act. Asserting on the result
            // stops the test at the setup step instead of later, inside the activity.
            Assert.True(Host.select("DropdownActivity", activity));
            Assert.True(Host.type("InputGraphemes", graphemes));
            // The position button is only clicked when one is given; the WhatIs test passes
            // "BtnFirst".
            if (position != null) Game.click(position);
            Host.click("BtnStart");
            // This plays the activity's opening for 15 seconds so that its statement and first
            // grapheme are ready before the first stamp.
            Engine.Run(15);
        }

        /// <summary>Places the piece of that grapheme with its middle at (x, y), lifts it and plays on for wait seconds.</summary>
        private static void stamp(string grapheme, float x, float y, float wait = 10, float? rotation = null)
        {
            // Uppercase keys belong to the letter app and lowercase or multi-letter keys to the
            // phonics table. This choice also sets the default rotation on the next lines.
            bool letterApp = letters.ContainsKey(grapheme);
            var (d1, iso, d2) = letterApp ? letters[grapheme] : phonics[grapheme];
            // Unless a rotation is passed, letter-app pieces are laid at 200 and phonics pieces at
            // 0. Tests pass 0 explicitly to lay a letter-app piece such as "E" at 0.
            Vector2[] feet = DetectionTests.letter(d1, iso, d2, 0, 0, rotation ?? (letterApp ? 200 : 0));
            // The centroid is taken of the first three feet only, e.g. feet (0,0), (30,0), (0,30)
            // give a middle of (10,10).
            Vector2 middle = (feet[0] + feet[1] + feet[2]) / 3;
            // Shifting every foot by (x, y) minus the middle puts the centroid on (x, y). With a
            // middle of (10,10) and (960,400), the foot at (0,0) lands on (950,390).
            DetectionTests.touch(feet.Select(f => f - middle + new Vector2(x, y)).ToArray());
            // A touch with no points lifts the piece, so each stamp is one place-and-lift.
            DetectionTests.touch();
            Engine.Run(wait);
        }

        /// <summary>
        /// The activity counts as over once a GameObject named PanelData exists.
        /// </summary>
        private static bool ended => GameObject.Find("PanelData") != null;

        /// <summary>
        /// This counts exact matches only, so "anim Card triggerError" is not counted under "anim
        /// Card triggerErrorKK".
        /// </summary>
        private static int count(string entry) => Engine.log.Count(l => l == entry);

        #endregion

        #region What Is

        [Fact]
        public void WhatIsTakesThePicturedWordsGraphemeGivesHelpAfterThreeWrongOnesAndEnds()
        {
            simulate("WhatIs", "c,h");
            var model = UnityEngine.Object.FindObjectOfType<WhatIsModel>();
            // The wrong piece is the uppercase letter of whichever of c and h is not being asked.
            string wrong = model.graphemeToFind.grapheme == "c" ? "H" : "C";

            stamp(wrong, 960, 400, 6);
            stamp(wrong, 960, 400, 6);
            // The first two wrong stamps each give one error animation; help has not appeared yet.
            Assert.Equal(2, count("anim Card triggerError"));
            // The third wrong stamp waits only 4 seconds so that TxtGrapheme can be read while it
            // still shows the help.
            stamp(wrong, 960, 400, 4);
            // After three wrong answers the sought grapheme is shown in uppercase inside that
            // colour tag.
            Assert.Equal("<color=#3A6AC066>" + model.graphemeToFind.grapheme.ToUpper() + "</color>", Game.text("TxtGrapheme"));
            Engine.Run(6);
            // Once the help has played, the last clip that is not a "-son_" sound clip names the
            // picture's word, and the very last entry is the grapheme's sound.
            Assert.Equal("clip " + model.graphemeToFind.word.value + "_en_GB", Engine.log.Last(l => l.StartsWith("clip ") && !l.Contains("-son_")));
            Assert.Equal("clip " + model.graphemeToFind.grapheme + "-son_en_GB", Engine.log.Last());

            // Two rounds are played because two graphemes, c and h, were given.
            for (int i = 0; i < 2; i++)
            {
                // The word is read before the stamp, since the right answer moves the model on to
                // the next grapheme.
                string word = model.graphemeToFind.word.value;
                stamp(model.graphemeToFind.grapheme.ToUpper(), 960, 400);
                // The search starts at the last OuiClip, so an index above 0 means the word was
                // spoken after the success sound.
                Assert.True(Engine.log.IndexOf("clip " + word + "_en_GB", Engine.log.LastIndexOf("clip OuiClip")) > 0);
            }
            Assert.True(ended);
        }

        [Fact]
        public void WhatIsAtTheFirstPositionTakesTheBeginningSoundOfThePicture()
        {
            simulate("WhatIs", "p", position: "BtnFirst");
            var model = UnityEngine.Object.FindObjectOfType<WhatIsModel>();
            // With only "p" at the first position, the pictured word must start with that sound,
            // here "pan".
            Assert.Equal("pan", model.graphemeToFind.word.value);

            stamp("P", 960, 400);

            Assert.Equal(1, count("clip OuiClip"));
            Assert.True(ended);
        }

        [Fact]
        public void WhatIsInKKReactsOnceToAStampAndNamesThePicture()
        {
            // In KK the piece "a" is wrong for both c and h.
            simulate("WhatIs", "c,h", NorvovelAppString.KK);
            var model = UnityEngine.Object.FindObjectOfType<WhatIsModel>();

            stamp("a", 960, 400, 6);

            // KK uses its own error trigger and wrong-answer clip, and each appears once for one
            // stamp.
            Assert.Equal(1, count("anim Card triggerErrorKK"));
            Assert.Equal(1, count("clip WrongAnswerClip"));
            // The picture's word must be spoken after the wrong-answer clip.
            Assert.Contains("clip " + model.graphemeToFind.word.value + "_en_GB", Engine.log.Skip(Engine.log.LastIndexOf("clip WrongAnswerClip")));
        }

        #endregion

        #region I Spy

        [Fact]
        public void ISpyOpensWithItsStatementAndTakesAnUpperCasePieceOnACardOfItsGrapheme()
        {
            simulate("ISpyPictures", "a");
            Assert.Contains("clip ISpyWordsContaining_en_GB", Engine.log);
            var view = UnityEngine.Object.FindObjectOfType<ISpyView>();

            // Cards sit 320 apart starting at x 160, so "C" at 160 is on the first card, which is
            // not a card of "a".
            stamp("C", 160, 400);
            Assert.Contains("anim Card1 triggerError", Engine.log);
            int cards = view.model.wordsToFind.Count();
            // Card i is stamped at 320*i-160: i = 1 gives 160, i = 2 gives 480, i = 3 gives 800.
            for (int i = 1; i <= cards; i++)
                stamp("A", 320 * i - 160, 400);

            // Each found card shakes exactly once, and the wrong "C" adds no shake.
            Assert.Equal(cards, Engine.log.Count(l => l.EndsWith(" triggerShake")));
            Assert.True(view.model.wordsToFind.All(e => e.found));
            Assert.True(ended);
        }

        #endregion

        #region Vocabulary and Sight Words

        [Fact]
        public void SightWordsRunsInTheSimulatorAndADiscoveryStartsAgainWhenItLoops()
        {
            // Sight Words is started with an empty grapheme list.
            simulate("SightWords", "");
            var view = UnityEngine.Object.FindObjectOfType<DiscoveryView>();
            Assert.Equal(ActivityPrefabType.SightWords, view.prefabType);
            Assert.Contains("clip LetsDiscoverSpecialWords_en_GB", Engine.log);

            // The controller is torn down, then started again as Vocabulary with at most one word,
            // on the same view.
            var controller = view.GetComponent<DiscoveryController>();
            controller.triggerDestroy();
            controller.initController(new Activity { name = "Vocabulary", nbWordsMax = 1 }, null, true);
            Engine.Run(10);
            var asked = view.model.wordToFind;
            // This taps the card that shows the asked word, i.e. the right answer.
            Host.click(view.GetComponentsInChildren<DiscoveryCard>().First(c => c.word == asked.word).name);
            Engine.Run(10);

            // After the right tap the loop starts the Discovery again: the same word object is
            // asked once more and is not marked found.
            Assert.False(asked.found);
            Assert.Same(asked, view.model.wordToFind);
        }

        #endregion

        #region What Do You See and Hear

        [Fact]
        public void WhatDoYouSeeShowsTheWordsOfEachFoundGraphemeAndEnds()
        {
            simulate("WhatDoYouSee", "c,h");
            var model = UnityEngine.Object.FindObjectOfType<WhatDoYouModel>();
            // The colour tag here differs from WhatIs's by its alpha digits, and the grapheme
            // keeps its lowercase.
            Assert.Equal("<color=#3A6AC099>" + model.graphemeToFind.grapheme + "</color>", Game.text("TxtGrapheme"));

            // For c and h, "A" is a wrong piece.
            stamp("A", 960, 400, 6);
            Assert.Contains("anim Card triggerError", Engine.log);
            for (int i = 0; i < 2; i++)
            {
                // The clips of the grapheme's words are collected before the stamp, because the
                // right answer moves the model to the next grapheme.
                var words = model.wordsOfGraphemeToFind.Select(w => "clip " + w.value + "_en_GB").ToList();
                // graphemeToFind.grapheme is lowercase here, so stamp uses the phonics piece for
                // it at rotation 0.
                stamp(model.graphemeToFind.grapheme, 960, 400, 15);
                // The last clip, skipping OuiClip and sound clips, must be one of the found
                // grapheme's words.
                Assert.Contains(Engine.log.Last(l => l.StartsWith("clip ") && l != "clip OuiClip" && !l.Contains("-son_")), words);
                Assert.True(model.foundGrapheme.found);
            }
            Assert.True(ended);
        }

        [Fact]
        public void WhatDoYouHearInKKTakesALowerCasePieceOfTheUpperCaseGrapheme()
        {
            simulate("WhatDoYouHear", "c,h", NorvovelAppString.KK);
            var model = UnityEngine.Object.FindObjectOfType<ActivityGraphemeModel>();
            // In KK the grapheme is kept in uppercase, "C".
            Assert.Equal("C", model.elementsToFind.First(e => e.grapheme.ToLower() == "c").grapheme);

            // ToLower turns "C" into a key of the phonics table, so a lowercase piece answers the
            // uppercase grapheme.
            stamp(model.graphemeToFind.grapheme.ToLower(), 960, 400, 15);
            stamp(model.graphemeToFind.grapheme.ToLower(), 960, 400, 15);

            Assert.Equal(0, count("clip WrongAnswerClip"));
            Assert.Equal(2, count("clip OuiClip"));
            Assert.True(ended);
        }

        [Fact]
        public void WhatDoYouSeeInFreePlayShowsTheWordsOfAnyStampedGraphemeWithoutEnd()
        {
            // The free-play scene is opened directly, without the simulator, in the default app.
            Game.startUnlocked(scene: "WhatDoYouSeeFree");
            Engine.Run(3);

            stamp("C", 960, 400, 12);
            stamp("H", 960, 400, 12);
            // "E" is laid at rotation 0 instead of the letter-app default of 200.
            stamp("E", 960, 400, 12, 0);

            Assert.Contains("clip cat_en_GB", Engine.log);
            Assert.Contains("clip hat_en_GB", Engine.log);
            Assert.Contains("clip egg_en_GB", Engine.log);
            // Free play has no end: the scene is still there after three pieces.
            Assert.NotNull(GameObject.Find("WhatDoYouSeeFree"));

            // A multi-letter piece of the phonics app: its sound under the app's name, then its word
            Game.startUnlocked(NorvovelAppString.LORRENIX, scene: "WhatDoYouSeeFree");
            Engine.Run(3);
            stamp("igh", 960, 400, 12);
            // The multi-letter piece first gives its sound clip, then the word light.
            Assert.Contains("clip long-i-son_en_GB", Engine.log);
            Assert.Contains("clip light_en_GB", Engine.log);

            // A letter of no pictured word (E among the French words) shows none without failing, and the next piece is read
            Game.startUnlocked();
            // Only the main language is switched to French before the scene is loaded again.
            LocalizationManager.changeMainLanguage(LanguageCode.fr_FR);
            Game.restart(scene: "WhatDoYouSeeFree");
            Engine.Run(3);
            // Console output is captured so that any "[exception]" printed while reading a letter
            // with no pictured word can be checked.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                stamp("E", 960, 400, 12, 0);
            }
            finally
            {
                // The real console is restored in finally, so a failing stamp does not leave later
                // tests writing into the StringWriter.
                Console.SetOut(console);
            }
            Assert.Contains("clip e-son_en_GB", Engine.log);
            Assert.DoesNotContain("[exception]", output.ToString());
            // The next piece must still be read, here C giving car.
            stamp("C", 960, 400, 12);
            Assert.Contains("clip car_en_GB", Engine.log);
        }

        [Fact]
        public void APieceUpsideDownIsToldAndCountsAsNoAnswer()
        {
            simulate("WhatDoYouSee", "c,h");
            var model = UnityEngine.Object.FindObjectOfType<WhatDoYouModel>();

            // The sought grapheme is laid at rotation 20 and played for only 3 seconds.
            stamp(model.graphemeToFind.grapheme, 960, 400, 3, 20);

            Assert.Contains("clip OopsLetterUpsideDown_en_GB", Engine.log);
            // An upside-down piece gives neither the success clip nor the wrong-answer clip.
            Assert.Equal(0, count("clip OuiClip") + count("clip WrongAnswerClip"));
        }

        [Fact]
        public void APieceOfKKOrThePhonicsAppReadsUpsideDownOnOneSideOfItsHalfTurnOnly()
        {
            // The same two checks are run with a two-letter piece in KK and another in LORRENIX.
            foreach (var (app, grapheme) in new[] { (NorvovelAppString.KK, "ch"), (NorvovelAppString.LORRENIX, "sh") })
            {
                Game.startUnlocked(app, scene: "WhatDoYouSeeFree");
                Engine.Run(3);

                // At 30 the piece is told as upside down once.
                stamp(grapheme, 960, 400, 3, 30);
                Assert.Equal(1, count("clip OopsLetterUpsideDown_en_GB"));
                // At -150, i.e. 30 turned by half a turn, no second upside-down message comes and
                // the piece's sound is played.
                stamp(grapheme, 960, 400, 3, -150);
                Assert.Equal(1, count("clip OopsLetterUpsideDown_en_GB"));
                Assert.Contains("clip " + grapheme + "-son_en_GB", Engine.log);
            }
        }

        #endregion

        #region Different graphemes, different sounds

        [Fact]
        public void DifferentGraphemesForSameSoundTakesEachGraphemeOnItsCard()
        {
            simulate("DifferentGraphemesForSameSound", "c,k", NorvovelAppString.LORRENIX);
            Assert.Contains("clip StampLettersOnScreen_en_GB", Engine.log);
            // Cards are sorted by name so that cards[0] is the one at x 640 and cards[1] the one
            // at x 1280.
            var cards = UnityEngine.Object.FindObjectsOfType<DifferentGraphemesForSameSoundCard>().OrderBy(c => c.name).ToList();

            // The second card's grapheme is stamped at the first card's place, which must trigger
            // "anim Card1 triggerError".
            stamp(cards[1].element.grapheme, 640, 400, 5);
            Assert.Contains("anim Card1 triggerError", Engine.log);
            stamp(cards[0].element.grapheme, 640, 400);
            stamp(cards[1].element.grapheme, 1280, 400);

            Assert.Contains("clip " + cards[1].element.word.value + "_en_GB", Engine.log);
            Assert.True(ended);
        }

        [Fact]
        public void DifferentSoundsForSameGraphemeTakesAWordUnderTheExampleOfItsSound()
        {
            simulate("DifferentSoundsForSameGrapheme", "oo");
            // Another 30 seconds lets the example words be presented before any drag.
            Engine.Run(30);
            var model = UnityEngine.Object.FindObjectOfType<DifferentSoundsForSameGraphemeModel>();
            // moon and wood are the examples of the two sounds of "oo".
            Assert.Equal(new[] { "moon", "wood" }, model.illustratedWords.Select(w => w.value));
            // Only the active cards are the words to sort.
            var cards = UnityEngine.Object.FindObjectsOfType<DifferentSoundsForSameGraphemeCard>().Where(c => c.gameObject.activeInHierarchy).ToList();

            foreach (var card in cards)
            {
                // A word whose phonemes contain "oo" goes with moon. Each card is first dragged to
                // the other area, then to its own.
                bool moon = card.element.word.phonemes.Contains("oo");
                Host.drag(card.name, moon ? "Area2" : "Area1");
                Engine.Run(3);
                Host.drag(card.name, moon ? "Area1" : "Area2");
                Engine.Run(3);
            }

            // Every card gives exactly one wrong-answer clip and one success clip.
            Assert.Equal(cards.Count, count("clip WrongAnswerClip"));
            Assert.Equal(cards.Count, count("clip OuiClip"));
            Assert.True(ended);
        }

        #endregion
    }
}
