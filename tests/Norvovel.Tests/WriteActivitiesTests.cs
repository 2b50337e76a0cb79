// The literacy activities that ask the child to write, run by the simulator of the Sequencer
// scene (graphemes c,h, the words of s01.vocabulary) or by their free-play scene, with pieces stamped on their cards;
// and the free stamping board of the KK app.
using System;
using System.Collections.Generic;
using System.Linq;
using Play;
using Selbenix.M_Literacy;
using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Activities.Write;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords.JalbeVel;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.NumberOfGraphemes;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord.JalbeVel;
using Selbenix.M_Literacy.Sequencer;
using UnityEngine;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// Write activities are driven by stamping piece shapes on the cards through DetectionTests
    /// touches, then running the engine clock long enough for feedback and the next word.
    /// </summary>
    public class WriteActivitiesTests
    {
        #region Helpers

        /// <summary>The letter pieces of the letter apps (shortest side, isosceles, long side) and of KK.</summary>
        private static readonly Dictionary<string, (float d1, bool iso, float d2)> letters = new Dictionary<string, (float, bool, float)>
        {
            { "a", (15, false, 22) }, { "c", (15, false, 26) }, { "h", (18, false, 26) }, { "t", (12, true, 26) }, { "m", (18, true, 34) }, { "p", (18, false, 30) },
            { "C", (24, false, 30) }, { "H", (27, false, 30) }, { "M", (27, true, 38) }, { "P", (24, false, 34) },
        };

        /// <summary>
        /// Only the letters used with the KK app's pieces.
        /// </summary>
        private static readonly Dictionary<string, (float d1, bool iso, float d2)> kkLetters = new Dictionary<string, (float, bool, float)>
        {
            { "a", (20, true, 25) }, { "c", (15, false, 35) }, { "t", (20, true, 45) },
        };

        /// <summary>The simulator running that activity on the graphemes c and h and the words of sequence 1.</summary>
        private static WriteView simulate(string activity)
        {
            // With no sequence chosen, the Sequencer scene opens its simulation panel.
            typeof(SequenceLauncher).GetProperty("currentSequence").SetValue(null, null);
            Game.startUnlocked(scene: "Sequencer");
            Host.select("DropdownActivity", activity);
            // The graphemes are typed as a comma-separated list, and the words are taken from the
            // tag typed next.
            Host.type("InputGraphemes", "c,h");
            Host.type("InputTags", "s01.vocabulary");
            Host.click("BtnStart");
            // 10 s lets the activity start and play its instructions; the WriteView found is null
            // if it did not start.
            Engine.Run(10f);
            return UnityEngine.Object.FindObjectOfType<WriteView>();
        }

        /// <summary>Places then lifts a piece on the write card of that index (0 = Card1), upright unless turned over
        /// (the letter apps' pieces that are not isosceles read upright the other way round).</summary>
        private static void stamp(string grapheme, int card, float y = 400, bool upsideDown = false, bool kk = false)
        {
            var (d1, iso, d2) = (kk ? kkLetters : letters)[grapheme];
            // Cards are 320 pixels apart: card 0 is at x 480, card 1 at 800, card 2 at 1120.
            float x = 160 + 320 * (card + 1);
            // A letter app piece that is not isosceles reads upright only when turned 180°, so it
            // takes the second branch when upsideDown is false.
            bool upright = (kk || iso) != upsideDown;
            // For card 1 at y 400, the upright placement is anchored at (740, 290) and the turned
            // one at (860, 510), at 180°.
            DetectionTests.touch(upright ? DetectionTests.letter(d1, iso, d2, x - 60, y - 110) : DetectionTests.letter(d1, iso, d2, x + 60, y + 110, 180));
            // The piece stays down 0.2 s, so it is read before it is lifted.
            Engine.Run(0.2f);
            DetectionTests.touch();
        }

        /// <summary>Writes the word asked, one grapheme a card, then lets its feedback and the next word's set-up play.</summary>
        private static void writeWord(WriteView view)
        {
            var graphemes = view.model.wordToFind.word.graphemes;
            for (int i = 0; i < graphemes.Count; i++)
            {
                // The card index is the grapheme's place in the word.
                stamp(graphemes[i], i);
                Engine.Run(3f);
            }
            // 20 s lets the word's feedback play and the next word be set up before the caller
            // checks it.
            Engine.Run(20f);
        }

        private static bool simulationEnded => GameObject.Find("PanelData") != null;

        /// <summary>
        /// Only the exact error animation of that card is counted.
        /// </summary>
        private static int errors(string card) => Engine.log.Count(l => l == "anim " + card + " triggerError");

        #endregion

        #region Write Grapheme, Where Sound

        [Fact]
        public void WriteGraphemeFillsTheMissingCardWithItsGraphemeAndEnds()
        {
            var view = simulate("WriteGrapheme");
            var asked = view.model.wordToFind;
            // The missing card is the one at the asked grapheme's place in the word.
            int index = asked.word.graphemes.IndexOf(asked.grapheme);
            Host.click("Card" + (index + 1));
            Engine.Run(2f);
            // The word has now been heard twice in English.
            Assert.Equal(2, Game.logged("clip " + asked.word.fileName + "_en_GB").Length);

            // Only c and h are taught here, so "t" is always the wrong grapheme.
            stamp("t", index);
            Engine.Run(10f);
            Assert.Equal(1, errors("Card" + (index + 1)));
            Assert.False(asked.found);
            stamp(asked.grapheme, index);
            Engine.Run(20f);
            Assert.True(asked.found);
            // A new word object is asked after the first is found.
            Assert.NotSame(asked, view.model.wordToFind);
            stamp(view.model.wordToFind.grapheme, view.model.wordToFind.word.graphemes.IndexOf(view.model.wordToFind.grapheme));
            Engine.Run(20f);

            // The simulator ends after the two words.
            Assert.True(simulationEnded);
        }

        [Fact]
        public void WhereSoundTakesTheSoundOnlyOnItsOwnCard()
        {
            var view = simulate("WhereSound");
            var asked = view.model.wordToFind;
            Assert.Contains("clip InRightBox_en_GB", Engine.log);

            // Card2 is not where the asked sound is, so the stamp is refused there.
            stamp("a", 1);
            Engine.Run(10f);
            Assert.Equal(1, errors("Card2"));
            Assert.False(asked.found);
            foreach (var _ in Enumerable.Range(0, 2))
            {
                // The asked sound is on the first card here, and each pass answers one word, 25 s
                // apart.
                stamp(view.model.wordToFind.grapheme, 0);
                Engine.Run(25f);
            }

            Assert.True(asked.found);
            Assert.True(simulationEnded);
        }

        #endregion

        #region Write Word, Write Word (free)

        [Fact]
        public void WriteWordTakesTheGraphemesInOrderThenTheNextWordAndCountsTheWrongOnesOfEachWord()
        {
            var view = simulate("WriteWord");
            var asked = view.model.wordToFind;
            int helps = 0;
            view.onHelp += () => helps++;

            // The second grapheme stamped before the first is refused twice on Card2.
            stamp(asked.word.graphemes[1], 1);
            Engine.Run(10f);
            stamp(asked.word.graphemes[1], 1);
            Engine.Run(10f);
            Assert.Equal(2, errors("Card2"));
            // The toy in upper case is taken as well
            stamp(asked.word.graphemes[0].ToUpper(), 0);
            Engine.Run(3f);
            // The upper-case first grapheme was taken, and writing moved to the second card.
            Assert.Equal(1, view.indexCardActive);
            // Each grapheme taken plays its phoneme's sound.
            Assert.Contains("clip " + asked.word.phonemeSounds[0] + "-son_en_GB", Engine.log);
            stamp(asked.word.graphemes[1], 1);
            Engine.Run(3f);
            stamp(asked.word.graphemes[2], 2);
            Engine.Run(20f);
            Assert.True(asked.found);
            // A wrong stamp on the next word: its second grapheme before its first.
            stamp(view.model.wordToFind.word.graphemes[1], 1);
            Engine.Run(10f);
            // Three wrong stamps over the two words have not raised onHelp.
            Assert.Equal(0, helps);
            writeWord(view);

            Assert.True(simulationEnded);
        }

        [Fact]
        public void WriteWordInFreePlayStartsTheWordsAgainWithoutEnd()
        {
            Game.startUnlocked(scene: "WriteWordFree");
            Engine.Run(5f);
            var view = UnityEngine.Object.FindObjectOfType<WriteView>();
            var first = view.model.wordToFind.word;

            writeWord(view);
            writeWord(view);

            Assert.NotNull(view.model.wordToFind);
            // After two words are written the free scene still holds two words to find and has not
            // ended: the list starts again.
            Assert.Equal(2, view.model.wordsToFind.Count());
            Assert.False(view.model.isActivityEnded());
            Assert.Contains("clip " + first.fileName + "_en_GB", Engine.log);
        }

        #endregion

        #region List Of Words, Spot Different Word, Number Of Graphemes

        [Fact]
        public void ListOfWordsIsReadCardAfterCardThenWritten()
        {
            var view = simulate("ListOfWords");
            var model = (WriteWordMultipleStatesModel)view.model;
            var asked = view.model.wordToFind;

            Host.click("Word2");
            Engine.Run(3f);
            // Word2 clicked first leaves the state in FirstStep: the cards must be read from Word1
            // on.
            Assert.Equal(WriteWordState.FirstStep, model.state);
            foreach (int i in Enumerable.Range(1, 4))
            {
                Host.click("Word" + i);
                Engine.Run(3f);
            }
            // Once the four cards are read in order, the state moves on to writing the word.
            Assert.Equal(WriteWordState.WriteWord, model.state);
            Assert.Contains("clip WhatIsThis_en_GB", Engine.log);
            writeWord(view);
            Assert.True(asked.found);

            // After the word is written the next word begins again with its reading step.
            Assert.Equal(WriteWordState.FirstStep, model.state);
        }

        [Fact]
        public void SpotDifferentWordWantsTheOddCardThenItsWord()
        {
            var view = simulate("SpotDifferentWord");
            var model = (WriteWordMultipleStatesModel)view.model;
            var cards = Enumerable.Range(1, 4).Select(i => GameObject.Find("Word" + i).GetComponent<ClickableCard>()).ToList();
            var asked = view.model.wordToFind;
            // The odd card is the one holding the word asked.
            var odd = cards.Single(c => c.word == asked.word);

            Host.click(cards.First(c => c != odd).name);
            Engine.Run(3f);
            Assert.Contains("clip WrongAnswerClip", Engine.log);
            // A wrong card leaves the state in FirstStep.
            Assert.Equal(WriteWordState.FirstStep, model.state);
            Host.click(odd.name);
            Engine.Run(3f);
            Assert.Equal(WriteWordState.WriteWord, model.state);
            writeWord(view);
            Assert.True(asked.found);
        }

        [Fact]
        public void NumberOfGraphemesWantsTheCardWithOneSlotAGraphemeThenTheWord()
        {
            var view = simulate("NumberOfGraphemes");
            var model = (WriteWordMultipleStatesModel)view.model;
            var cards = new[] { "Count1", "Count2" }.Select(n => GameObject.Find(n).GetComponent<NumberOfGraphemesCard>()).ToList();
            // Exactly one of the two cards is the good answer.
            var wrong = cards.Single(c => !c.isGoodAnswer);

            Host.click(wrong.name);
            Engine.Run(4f);
            Assert.Contains("anim " + wrong.name + " triggerErrorKK", Engine.log);
            Host.click(cards.Single(c => c.isGoodAnswer).name);
            Engine.Run(4f);
            Assert.Equal(WriteWordState.WriteWord, model.state);
            // Once the good card is picked, the wrong one is hidden.
            Assert.False(wrong.gameObject.activeSelf);
            writeWord(view);
            // The second word asks again for the good card before it is written.
            Host.click(cards.Single(c => c.isGoodAnswer).name);
            Engine.Run(4f);
            writeWord(view);

            Assert.True(simulationEnded);
        }

        [Fact]
        public void KKModelsFindNoWordForUnknownGraphemesWithoutDividingByZero()
        {
            Game.startUnlocked(NorvovelAppString.KK, scene: "WriteWordFree");
            foreach (Type type in new[] { typeof(ListOfWordsKKModel), typeof(SpotDifferentWordKKModel) })
            {
                var model = (ActivityWordModel)new GameObject(type.Name).AddComponent(type);
                // "zz" is a grapheme of no word, so no word is found.
                model.initModel(new Activity { name = "ListOfWords", graphemes = { "zz" } }, false);
                Assert.Empty(model.wordsToFind);
                // With no word to find, the activity counts as ended at once.
                Assert.True(model.isActivityEnded());
            }
        }

        #endregion

        #region Stamping board

        [Fact]
        public void StampingBoardBuildsTheWordFromStampedAndDroppedGraphemes()
        {
            Game.startUnlocked(NorvovelAppString.KK, scene: "Stamping");
            Assert.Contains("clip StampYourWords_en_GB", Engine.log);
            // The pieces are stamped at y 500 on the first three card spots, in KK's upright
            // position.
            stamp("c", 0, 500, kk: true);
            stamp("a", 1, 500, kk: true);
            // The upside-down t is refused with its clip and adds no grapheme; the t is added by
            // dragging instead.
            stamp("t", 2, 500, kk: true, upsideDown: true);
            Assert.Contains("clip OopsLetterUpsideDown_en_GB", Engine.log);
            Assert.True(Host.drag("DragT", "StampingArea"));
            // The space button adds a " " grapheme, which plays no sound.
            Host.click("BtnSpace");
            Assert.True(Host.drag("DragH", "StampingArea"));

            Assert.Equal(new[] { "c", "a", "t", " ", "h" }, UnityEngine.Object.FindObjectsOfType<Selbenix.M_Literacy.FreeActivities.Stamping.GraphemeComponent>().Select(g => g.grapheme));
            // Each grapheme added plays its sound, in order; the space plays none.
            Assert.Equal(new[] { "clip c-son_en_GB", "clip a-son_en_GB", "clip t-son_en_GB", "clip h-son_en_GB" }, Game.logged("clip ").Where(l => l.EndsWith("-son_en_GB")));
            // Dragging the delete button onto itself removes one grapheme, leaving four of the
            // five.
            Host.drag("BtnDelete", "BtnDelete");
            Engine.Run(0.1f);
            Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<Selbenix.M_Literacy.FreeActivities.Stamping.GraphemeComponent>().Length);
        }

        #endregion
    }
}
