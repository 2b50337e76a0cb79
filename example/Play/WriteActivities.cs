// The host's part for the literacy activities that ask the child to write: the prefabs of Write Grapheme, Where
// Sound, Write Word, List Of Words, Spot Different Word and Number Of Graphemes (KK views and models in KK) for the
// Sequencer, the simulator's grapheme and tag fields, and the free-play scenes WriteWordFree and Stamping.
using System;
using System.Collections.Generic;
using System.Linq;
using Selbenix.Framework;
using Selbenix.M_Literacy;
using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Activities.Write;
using Selbenix.M_Literacy.Activities.Write.Grapheme;
using Selbenix.M_Literacy.Activities.Write.Grapheme.JalbeVel;
using Selbenix.M_Literacy.Activities.Write.WhereSound;
using Selbenix.M_Literacy.Activities.Write.WhereSound.JalbeVel;
using Selbenix.M_Literacy.Activities.Write.Words;
using Selbenix.M_Literacy.Activities.Write.Words.Free;
using Selbenix.M_Literacy.Activities.Write.Words.JalbeVel;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.ListOfWords.JalbeVel;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.NumberOfGraphemes;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord;
using Selbenix.M_Literacy.Activities.Write.Words.MultipleStates.SpotDifferentWord.JalbeVel;
using Selbenix.M_Literacy.FreeActivities.Stamping;
using Selbenix.M_Literacy.Sequencer.Simulation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    public static partial class LiteracyScenes
    {
        private static bool kk => Host.app == NorvovelAppString.KK;

        #region Write activities

        /// <summary>The prefabs of the write activities: one write card a grapheme (Card1..Card4), the picture (ImgWord) and its word button (BtnWord).</summary>
        public static IEnumerable<GameObject> writeActivities()
        {
            yield return write("WriteGrapheme", typeof(WriteGraphemeController), kk ? typeof(WriteGraphemeKKView) : typeof(WriteGraphemeView), typeof(ActivityWordModel));
            yield return write("WhereSound", typeof(WhereSoundController), kk ? typeof(WhereSoundKKView) : typeof(WhereSoundView), typeof(ActivityWordModel));
            yield return write("WriteWord", typeof(WriteWordController), kk ? typeof(WriteWordKKView) : typeof(WriteWordView), typeof(ActivityWordModel));
            yield return wordCards(write("ListOfWords", typeof(ListOfWordsController), kk ? typeof(ListOfWordsKKView) : typeof(ListOfWordsView), kk ? typeof(ListOfWordsKKModel) : typeof(ListOfWordsModel)), typeof(ListOfWordsCard));
            yield return wordCards(write("SpotDifferentWord", typeof(SpotDifferentWordController), kk ? typeof(SpotDifferentWordKKView) : typeof(SpotDifferentWordView), kk ? typeof(SpotDifferentWordKKModel) : typeof(SpotDifferentWordModel)), typeof(SpotDifferentWordCard));
            yield return numberOfGraphemes(write("NumberOfGraphemes", typeof(NumberOfGraphemesController), typeof(NumberOfGraphemesView), typeof(NumberOfGraphemesModel)));
        }

        /// <summary>An activity prefab (or, asset false, a scene object) with its write cards, each a reading area with its piece detector.</summary>
        private static GameObject write(string name, Type controller, Type view, Type model, bool asset = true)
        {
            using (asset ? Engine.asset() : null)
            {
                var go = Host.make(name, controller, view, model);
                var cards = Enumerable.Range(1, 4).Select(i =>
                {
                    var card = Host.place(Host.make("Card" + i, typeof(WriteCard)), go.transform, 160 + 320 * i, 400, 300, 300).GetComponent<WriteCard>();
                    Host.set(card, "_animator", card.gameObject.AddComponent<AnimatorComponent>());
                    Host.set(card.GetComponent<PieceDetector>(), "configFile", new TextAsset());
                    fill(card);
                    return card;
                }).ToList();
                Host.set(go.GetComponent(view), "_cards", cards);
                Host.set(go.GetComponent(view), "_spritesCard", Enumerable.Range(1, 3).Select(n => Host.sprite("Card" + n + "Grapheme")).ToList());
                fill(go.GetComponent(view));
                child<Button>(go.transform, "BtnWord").onClick.AddListener(((WriteView)go.GetComponent(view)).triggerOnClickWord);
                return go;
            }
        }

        /// <summary>The word cards Word1..Word4 of List Of Words or Spot Different Word, above the write cards.</summary>
        private static GameObject wordCards(GameObject go, Type type)
        {
            using (Engine.asset())
            {
                var cards = Enumerable.Range(1, 4).Select(i =>
                {
                    var card = Host.place(Host.make("Word" + i, type), go.transform, 160 + 320 * i, 900, 300, 150).GetComponent(type);
                    if (type == typeof(SpotDifferentWordCard)) card.gameObject.AddComponent<Animation>();
                    fill(card);
                    return card;
                }).ToList();
                Host.set(go.GetComponent<WriteView>(), "_wordsCard", type == typeof(ListOfWordsCard) ? (object)cards.Cast<ListOfWordsCard>().ToList() : cards.Cast<SpotDifferentWordCard>().ToList());
                return go;
            }
        }

        /// <summary>The two stamp cards Count1 and Count2 of Number Of Graphemes, with four slots each.</summary>
        private static GameObject numberOfGraphemes(GameObject go)
        {
            using (Engine.asset())
            {
                var cards = Enumerable.Range(1, 2).Select(i =>
                {
                    var card = Host.place(Host.make("Count" + i, typeof(NumberOfGraphemesCard), typeof(HorizontalLayoutGroup)), go.transform, 640 * i, 900, 600, 200).GetComponent<NumberOfGraphemesCard>();
                    Host.set(card, "_writeGraphemeContainer", Enumerable.Range(1, 4).Select(n =>
                    {
                        var slot = child<NorvovelImage>(card.transform, "Slot" + n);
                        slot.gameObject.AddComponent<LayoutElement>();
                        slot.sprite = Host.sprite("Card1Grapheme");
                        return slot;
                    }).ToList());
                    return card;
                }).ToList();
                Host.set(go.GetComponent<NumberOfGraphemesView>(), "_graphemeCards", cards);
                return go;
            }
        }

        /// <summary>The simulator's fields for the activity's graphemes (a,t) and word tags (s01.vocabulary).</summary>
        public static void simulationInputs(SimulationView _view, Transform _data)
        {
            child<InputField>(_data, "InputGraphemes").onEndEdit.AddListener(_view.onEndEditGraphemes);
            child<InputField>(_data, "InputTags").onEndEdit.AddListener(_view.onEndEditTags);
        }

        #endregion

        #region Free play

        /// <summary>Write Word in free play: its manager starts the activity over every animated word, without end.</summary>
        public static void writeWordFree()
        {
            Transform canvas = freePlayCanvas();
            var activity = write("WriteWordFree", typeof(WriteWordController), kk ? typeof(WriteWordKKView) : typeof(WriteWordView), typeof(WriteWordFreeModel), false);
            activity.transform.SetParent(canvas);
            Host.set(Host.make("WriteWordFreeManager", typeof(WriteWordFreeManager)).GetComponent<WriteWordFreeManager>(), "controller", activity.GetComponent<WriteWordController>());
        }

        /// <summary>The free stamping board: a reading area (StampingArea, also a drop area for the letters DragA...), the result
        /// (PanelResult), BtnDelete (held down, it deletes one grapheme, then more), BtnSpace and BtnStatement.</summary>
        public static void stamping()
        {
            Transform canvas = freePlayCanvas();
            var manager = Host.make("StampingManager", typeof(StampingManager)).GetComponent<StampingManager>();
            Host.set(manager, "maxLengthResult", 12);
            using (Engine.asset())
            {
                var result = Host.make("TxtResult", typeof(GraphemeComponent)).GetComponent<GraphemeComponent>();
                Host.set(result.GetComponent<NorvovelButton>(), "playSound", true);
                Host.set(manager, "prefabTxtResult", result);
            }
            var area = Host.place(Host.make("StampingArea", typeof(AreaReadingPieces), typeof(DropArea)), canvas, 960, 500, 1920, 800).GetComponent<AreaReadingPieces>();
            Host.set(area.GetComponent<PieceDetector>(), "configFile", new TextAsset());
            area.OnPieceRead.AddListener(manager.onPieceRead);
            area.GetComponent<DropArea>().OnDrop.AddListener(manager.onDrop);
            fill(manager);
            Host.place(Host.get<Transform>(manager, "panelResult").gameObject, canvas, 960, 1000, 1200, 150);
            var delete = Host.get<NorvovelImage>(manager, "btnDelete").gameObject.AddComponent<EventTrigger>();
            delete.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerDown });
            delete.triggers[0].callback.AddListener(manager.onPointerDownDelete);
            delete.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerUp });
            delete.triggers[1].callback.AddListener(manager.onPointerUpDelete);
            child<Button>(canvas, "BtnSpace").onClick.AddListener(manager.onClickBtnInsertSpace);
            child<Button>(canvas, "BtnStatement").onClick.AddListener(manager.onClickBtnStatement);
            foreach (string letter in new[] { "a", "c", "h", "t" })
            {
                var drag = Host.place(Host.make("Drag" + letter.ToUpper(), typeof(Text), typeof(Draggable)), canvas, 300 + 200 * "acht".IndexOf(letter), 1100, 150, 150);
                drag.GetComponent<Text>().text = letter;
            }
        }

        /// <summary>The event system, the words and a full-screen canvas.</summary>
        private static Transform freePlayCanvas()
        {
            Host.make("WordsManager", typeof(WordsManager));
            return Host.screen();
        }

        #endregion
    }
}
