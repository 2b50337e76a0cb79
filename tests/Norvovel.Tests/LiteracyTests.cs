// A lesson's sequence started from the lesson menu plays its activities to the
// congratulations and saves the progression; players keep their own progression; the simulator runs one
// activity alone; the words, rules, sounds and colours the activities rest on.
using System;
using System.Linq;
using Play;
using Selbenix.M_Literacy;
using Selbenix.M_Literacy.Activities.Discovery;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords;
using Selbenix.M_Literacy.Sequencer;
using Selbenix.M_Literacy.Sequencer.Menu;
using Selbenix.M_Localization;
using UnityEngine;
using Xunit;

namespace Norvovel.Tests
{
    /// <summary>
    /// Each test starts a fresh game through Game, but ProgressionManager, WordsManager and
    /// ZonesManager are reached through static members, so every test reads them only after its own
    /// start, and tests never run side by side because the assembly turns parallel runs off.
    /// </summary>
    public class LiteracyTests
    {
        #region Helpers

        /// <summary>A letter app unlocked at its lesson menu, with the progression read from the fresh settings.</summary>
        private static void startAtLessonMenu()
        {
            // With its defaults this unlocks the letter app and runs the splash screen until the
            // Menu scene, where the lesson buttons such as BtnSequenceZ01S01 are found.
            Game.startAtMenu();
            // Reloading makes the progression come from this start's empty settings folder, not
            // from whatever the static ProgressionManager last held.
            ProgressionManager.initProgression(true);
        }

        /// <summary>
        /// Unity's GameObject.Find returns only active objects, so this is true only while the
        /// congratulations panel is shown.
        /// </summary>
        private static bool congratulated => GameObject.Find("PanelCongrats") != null;

        /// <summary>Plays for up to 120 s, clicking the card of the word the running Discovery activity asks for.</summary>
        private static void answerUntil(Func<bool> done)
        {
            // The check runs before each step, so the loop stops as soon as done holds; otherwise
            // it runs 240 half-second steps, for 120 s of game time in all.
            for (float t = 0; t < 120 && !done(); t += 0.5f)
            {
                Engine.Run(0.5f);
                // Between activities, or once the congratulations show, there is no DiscoveryView,
                // so the null-conditional yields no card and nothing is clicked that step.
                var view = UnityEngine.Object.FindObjectOfType<DiscoveryView>();
                // A card is matched on the word it holds, compared with the word asked; while no
                // word is asked, wordToFind is null and no card matches.
                var card = view?.GetComponentsInChildren<DiscoveryCard>().FirstOrDefault(c => view.model.wordToFind != null && c.word == view.model.wordToFind.word);
                // Host.click finds the card by its GameObject name, so the same card may be
                // clicked again on a later step while its feedback still plays.
                if (card != null) Host.click(card.name);
            }
        }

        /// <summary>
        /// Gives the position of the first exact match, or -1 when the entry was never logged; an
        /// entry logged twice counts by its first place only.
        /// </summary>
        private static int logIndex(string entry) => Array.IndexOf(Engine.log.ToArray(), entry);

        #endregion

        #region Sequence

        [Fact]
        public void SequencePlaysItsActivitiesThenCongratulatesAndOpensTheNextSequence()
        {
            startAtLessonMenu();
            // The word "map" starts locked, so its unlocking after the sequence can be credited to
            // finishing it.
            Assert.False(WordsManager.words.First(w => w.value == "map").isUnlocked());
            // Host.click returns whether an object of that name was found and clicked.
            Assert.True(Host.click("BtnSequenceZ01S01"));
            // One frame lets the scene change that the click asks for take effect before the scene
            // name is read.
            Engine.Frame();
            Assert.Equal("Sequencer", Engine.sceneName);

            answerUntil(() => congratulated);

            Assert.True(congratulated);
            // The two Discovery activities play in order: the special words are announced before
            // the words.
            Assert.True(logIndex("clip LetsDiscoverSpecialWords_en_GB") < logIndex("clip LetsDiscoverWords_en_GB"));
            Assert.True(logIndex("clip CongratulationsFinishedPart_en_GB") > logIndex("clip LetsDiscoverWords_en_GB"));
            Assert.Null(GameObject.Find("Menu"));
            // The progression is saved as JSON text in PlayerPrefs, and finishing the first
            // sequence has moved currentSequence on to s02.
            Assert.Contains("\"currentSequence\":\"s02\"", PlayerPrefs.GetString("lilreader_progression"));
            Assert.True(WordsManager.words.First(w => w.value == "map").isUnlocked());
            // Back from the Sequencer scene leads to the Menu scene.
            Game.click("BtnBack");
            Assert.Equal("Menu", Engine.sceneName);
        }

        [Fact]
        public void FirstSequencePlaysInFrenchToTheEnd()
        {
            startAtLessonMenu();
            // The language is changed at the lesson menu, before the sequence is opened, so every
            // clip and card of the sequence is in French.
            LocalizationManager.changeMainLanguage(LanguageCode.fr_FR);
            Host.click("BtnSequenceZ01S01");
            Engine.Frame();

            answerUntil(() => congratulated);

            Assert.True(congratulated);
            // The "yes" of a language without win statements plays none, and the right card is then named: it bounces
            int shaken = Engine.log.FindLastIndex(l => l.EndsWith(" triggerShake"));
            // Skip keeps the shake line itself, but after the swap that line cannot match itself;
            // for "anim X triggerShake" the entry looked for is "anim X triggerBounce".
            Assert.Contains(Engine.log[shaken].Replace("triggerShake", "triggerBounce"), Engine.log.Skip(shaken));
        }

        [Fact]
        public void KKSequenceShowsItsGraphemesAndTheNamesOfItsActivities()
        {
            Game.startAtMenu(app: NorvovelAppString.KK);
            // The sequence's graphemes C and H are shown in upper case, each wrapped in a black
            // colour tag and separated by a space.
            Assert.Equal("<color=#000000FF>C</color> <color=#000000FF>H</color>", Game.text("TxtSequence"));
            // The 5 s wait lets the Sequencer scene load and build its menu cards before they are
            // read.
            Game.click("BtnSequenceZ01S01", 5);

            // The cards are ordered by GameObject name, so their numbered titles come out in the
            // order of the sequence's activities.
            Assert.Equal(new[] { "1. What is the first sound?", "2. What do you see?", "3. What do you hear?" },
                UnityEngine.Object.FindObjectsOfType<MenuCard>().OrderBy(c => c.name).Select(c => c.GetComponentInChildren<NorvovelText>().text));
        }

        [Fact]
        public void MenuCardOfALaterActivityStopsTheRunningOneAndStartsIt()
        {
            startAtLessonMenu();
            Host.click("BtnSequenceZ01S01");
            Engine.Frame();
            // After 4.5 s the first activity, the special words' Discovery, is already on screen.
            Engine.Run(4.5f);
            var sightWords = UnityEngine.Object.FindObjectOfType<DiscoveryView>();
            Assert.NotNull(sightWords);
            Host.click("BtnOpenMenu");
            // 2.1 s lets the menu finish opening before one of its cards is clicked.
            Engine.Run(2.1f);

            // The assertion below shows that card names count from 1 while indexActivity counts
            // from 0: MenuCard2 is the activity at index 1.
            Assert.True(Host.click("MenuCard2"));
            Engine.Run(6f);

            // Unity's overloaded == is true for a destroyed object, while Assert.Null would check
            // the C# reference, which stays non-null.
            Assert.True(sightWords == null);
            Assert.Equal(ActivityStatus.Current, UnityEngine.Object.FindObjectsOfType<MenuCard>().First(c => c.indexActivity == 1).status);
            // The words Discovery has announced itself, so the activity picked in the menu really
            // started.
            Assert.True(logIndex("clip LetsDiscoverWords_en_GB") >= 0);
            // The sequence's activities end before index 2, and updateModel throws for that index.
            Assert.Throws<IndexOutOfRangeException>(() => UnityEngine.Object.FindObjectOfType<SequencerModel>().updateModel(2));
        }

        [Fact]
        public void WrongCardPlaysTheErrorAndTheActivityWaitsForTheGoodOne()
        {
            startAtLessonMenu();
            Host.click("BtnSequenceZ01S01");
            Engine.Frame();
            // 20 s lets the activity's instructions play until a word is asked.
            Engine.Run(20f);
            var view = UnityEngine.Object.FindObjectOfType<DiscoveryView>();
            var asked = view.model.wordToFind;
            // Any card holding a word other than the one asked is a wrong answer.
            var wrong = view.GetComponentsInChildren<DiscoveryCard>().First(c => c.word != asked.word);

            Host.click(wrong.name);
            Engine.Run(8f);

            // The error animation is logged under the name of the card that was clicked.
            Assert.Contains("anim " + wrong.name + " triggerError", Engine.log);
            // Assert.Same checks that the very same word object is still asked, so a wrong answer
            // does not move on to another word.
            Assert.Same(asked, view.model.wordToFind);
            Assert.False(asked.found);
            // The right card can still be found after the error: the activity goes on waiting for
            // it.
            answerUntil(() => asked.found);
            Assert.True(asked.found);
        }

        #endregion

        #region Players

        [Fact]
        public void PlayersKeepTheirOwnProgressionInTheSettings()
        {
            startAtLessonMenu();
            Assert.True(ProgressionManager.addPlayer("Ann"));
            // A name that is already a player is refused, and addPlayer returns false.
            Assert.False(ProgressionManager.addPlayer("Ann"));
            ProgressionManager.setCurrentPlayer("Ann");
            ProgressionManager.updateCurrentPlayerProgression("z01.s02.a00");
            // The earlier tag does not replace the later one: the current tag stays z01.s02.a00
            // below.
            ProgressionManager.updateCurrentPlayerProgression("z01.s01.a01");

            // Reinitialising reads everything back from the settings, so what Ann has below is
            // what was saved, not what was held in memory.
            ProgressionManager.initProgression(true);
            ProgressionManager.setCurrentPlayer("Ann");
            Assert.Equal("z01.s02.a00", ProgressionManager.getCurrentProgressionTag());
            // The main tags list each zone.sequence reached, in order, up to the current one.
            Assert.Equal(new[] { "z01.s01", "z01.s02" }, ProgressionManager.getProgressionMainTags());
            ProgressionManager.setCurrentPlayer("PlayerOne");
            // The default player, PlayerOne, has kept only the first sequence: Ann's progress went
            // to her alone.
            Assert.Equal(new[] { "z01.s01" }, ProgressionManager.getProgressionMainTags());
        }

        [Fact]
        public void ResetGoesBackToTheStartAndAnUnknownPlayerChangesNothing()
        {
            startAtLessonMenu();
            ProgressionManager.updateCurrentPlayerProgression("z01.s02.a00");

            // An unknown name leaves the current player as it was.
            ProgressionManager.setCurrentPlayer("Nobody");
            Assert.Equal("PlayerOne", ProgressionManager.getCurrentPlayerName());
            ProgressionManager.resetCurrentPlayerProgression();

            // Reset goes back to the first activity of the first sequence and saves that at once.
            Assert.Equal("z01.s01.a00", ProgressionManager.getCurrentProgressionTag());
            Assert.Contains("\"currentSequence\":\"s01\"", PlayerPrefs.GetString("lilreader_progression"));
        }

        #endregion

        #region Simulator

        [Fact]
        public void SimulatorRunsThePickedActivityAloneAndReportsOneWithoutPrefab()
        {
            // The static property is set through reflection; with no sequence chosen, the
            // Sequencer scene opens its simulation panel instead of a sequence.
            typeof(SequenceLauncher).GetProperty("currentSequence").SetValue(null, null); // no sequence chosen in this run
            Game.startUnlocked(scene: "Sequencer");
            Assert.NotNull(GameObject.Find("PanelSimulation"));
            Assert.Null(GameObject.Find("PanelSequencer"));

            // Host.select returns whether the dropdown holds that option.
            Assert.True(Host.select("DropdownActivity", "Read"));
            Host.click("BtnStart");
            // An activity without a prefab is reported in TxtMessage as a line starting with "- "
            // and ending with a line break, and nothing starts.
            Assert.Equal("- The activity Read is not available yet\n", GameObject.Find("TxtMessage").GetComponent<UnityEngine.UI.Text>().text);

            Host.select("DropdownActivity", "Vocabulary");
            Host.click("BtnStart");
            Engine.Run(1f);
            // PanelData is hidden while the activity runs and comes back when it ends.
            Assert.Null(GameObject.Find("PanelData"));
            Assert.Equal(ActivityPrefabType.Vocabulary, UnityEngine.Object.FindObjectOfType<DiscoveryView>().prefabType);
            // The simulator plays the activity on its own until its words are found, then shows
            // PanelData again.
            answerUntil(() => GameObject.Find("PanelData") != null);
            Assert.NotNull(GameObject.Find("PanelData"));
            Assert.Null(UnityEngine.Object.FindObjectOfType<DiscoveryView>());
        }

        #endregion

        #region Words and rules

        [Fact]
        public void WordsFollowTheLanguageAndTheRulesOfAnActivity()
        {
            startAtLessonMenu();
            // The English word list holds 43 words.
            Assert.Equal(43, WordsManager.words.Count());
            // A local helper builds a rule of the given name that looks at one tag.
            Rule tag(string name, string t) => new Rule { name = name, tagsToLookAt = { t } };

            Assert.Equal(new[] { "cat", "hat" }, WordsManager.words.filterByRules(new[] { tag("ContainsAtLeastOneTag", "z01.s01.vocabulary") }).Select(w => w.value));
            // "red" lacks the s01.vocabulary tag, as the first query leaves it out, yet it is kept
            // here: a word that passes either rule stays in.
            Assert.Equal(new[] { "cat", "hat", "red" }, WordsManager.words.filterByRules(new[] { tag("ContainsAllTags", "z01.s01.vocabulary"), tag("ContainsAtLeastOneTag", "z01.s02.sw") }).Select(w => w.value));
            // An empty set of rules filters nothing and returns all 43 words.
            Assert.Equal(43, WordsManager.words.filterByRules(new Rule[0]).Count());

            // After a lesson, whose scene brings a second manager that gives way, the words still follow the language
            Host.click("BtnSequenceZ01S01");
            Engine.Frame();
            Game.click("BtnBack");
            LocalizationManager.changeMainLanguage(LanguageCode.fr_FR);
            // The same tag now gives four French words, in the list's order.
            Assert.Equal(new[] { "chat", "rat", "car", "halo" }, WordsManager.words.filterByRules(new[] { tag("ContainsAtLeastOneTag", "z01.s01.vocabulary") }).Select(w => w.value));

            // The third sequence's List Of Words, at that sequence, finds a French word of the taught letters with its three.
            var listOfWords = new GameObject("ListOfWords").AddComponent<ListOfWordsModel>();
            // The progression is set before initModel, since the word is picked from the letters
            // taught up to zone 1, sequence 3.
            listOfWords.progression = new Progression { indexZone = 1, indexSequence = 3 };
            // Single requires exactly one ListOfWords activity in that sequence.
            listOfWords.initModel(ZonesManager.getSequence(1, 3, false).activities.Single(a => a.name == "ListOfWords"), false);
            Assert.Equal("rat", listOfWords.wordToFind.word.value);
            // The similar words are sorted, so the check does not depend on the order the model
            // gives them in.
            Assert.Equal(new[] { "mat", "pat", "rap" }, listOfWords.similarWordsOfWordToFind.Select(w => w.value).OrderBy(v => v));
        }

        [Fact]
        public void GraphemesGetTheAppsColoursAndSoundsAndActivitiesTheirPrefabAndName()
        {
            startAtLessonMenu();
            // A grapheme comes back in upper case, wrapped in its colour tag.
            Assert.Equal("<color=#E82118FF>A</color>", "a".getColoredGrapheme());
            Assert.Equal("<color=#3A6AC0FF>T</color>", "t".getColoredGrapheme());
            Assert.Equal("a-son_en_GB", "a".getGraphemeAudioClip().name);
            Assert.Equal("cat_en_GB", WordsManager.words.First().getAudioClip().name);
            // Every word of the list has an audio clip.
            Assert.All(WordsManager.words, w => Assert.NotNull(w.getAudioClip()));
            // The statement is asked for forty times, and every call must return a clip, not only
            // the first.
            Assert.All(Enumerable.Range(0, 40), _ => Assert.NotNull(StatementName.YesYouHear.getAudioClip()));

            Assert.Equal(ActivityPrefabType.NumberOfGraphemes, ActivityName.NumberOfGraphemes.getActivityPrefabType());
            // The display name is derived from the activity's name alone.
            Assert.Equal("How many sounds?", new Activity { name = "NumberOfGraphemes" }.getDisplayName());
            Assert.Equal("What is the sound?", new Activity { name = "WhatIs" }.getDisplayName());
        }

        #endregion
    }
}
