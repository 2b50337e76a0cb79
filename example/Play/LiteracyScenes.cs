// The host's part for the literacy lessons: the lesson menu's sequence buttons (in the Menu scene), the
// Sequencer scene (the sequencer panel with its activity menu, or the simulator when no sequence was chosen)
// and the prefabs of the activities it plays (Sight Words and Vocabulary).
using System;
using System.Collections.Generic;
using System.Linq;
using Selbenix.M_Literacy;
using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Activities.Discovery;
using Selbenix.M_Literacy.Activities.Discovery.SightWords;
using Selbenix.M_Literacy.Activities.Discovery.Vocabulary;
using Selbenix.M_Literacy.Sequencer;
using Selbenix.M_Literacy.Sequencer.Menu;
using Selbenix.M_Literacy.Sequencer.Simulation;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class LiteracyScenes
    {
        public static readonly string[] names = { "Sequencer", "WriteWordFree", "Stamping", "WhatDoYouSeeFree" };

        #region Lesson menu

        /// <summary>The words and one button a sequence of the app's lesson tree (BtnSequenceZ01S01, ...): it hands its sequence to the launcher and opens the Sequencer.</summary>
        public static void lessonMenu()
        {
            Host.make("SequenceLauncher", typeof(SequenceLauncher));
            Host.make("WordsManager", typeof(WordsManager));
            Transform canvas = Host.canvas("LessonCanvas", true).transform;
            var zones = UnityEngine.Resources.LoadAll<TextAsset>("Zones/" + Host.app).Select(t => JsonUtility.FromJson<Zone>(t.text));
            foreach (Zone zone in zones)
                foreach (Sequence sequence in zone.sequences)
                {
                    var go = Host.make($"BtnSequenceZ{zone.index:00}S{sequence.index:00}", typeof(Button), typeof(BtnStartSequence), typeof(DisplaySequenceName), typeof(NorvovelChangeScene));
                    go.transform.SetParent(canvas);
                    Host.set(go.GetComponent<BtnStartSequence>(), "_zone", zone.index);
                    Host.set(go.GetComponent<BtnStartSequence>(), "_sequence", sequence.index);
                    Host.set(go.GetComponent<DisplaySequenceName>(), "_txtSequence", child<NorvovelText>(go.transform, "TxtSequence"));
                    go.GetComponent<NorvovelChangeScene>().sceneChoose = "Sequencer";
                    go.GetComponent<Button>().onClick.AddListener(go.GetComponent<BtnStartSequence>().btnClick);
                    go.GetComponent<Button>().onClick.AddListener(go.GetComponent<NorvovelChangeScene>().changeScene);
                }
        }

        #endregion

        #region Sequencer

        /// <summary>The sequencer and the simulator panels under HandleLauncher, which keeps one of them.</summary>
        public static void sequencer()
        {
            Host.make("WordsManager", typeof(WordsManager));
            Transform canvas = Host.screen();
            var activities = new List<GameObject> { discovery("SightWords", typeof(SightWordsView), typeof(SightWordsCard)), discovery("Vocabulary", typeof(VocabularyView), typeof(VocabularyCard)) };
            activities.AddRange(writeActivities());
            activities.AddRange(findActivities());

            var real = Host.make("PanelSequencer", typeof(SequencerController), typeof(SequencerView), typeof(SequencerModel));
            real.transform.SetParent(canvas);
            real.SetActive(false);
            var menu = menuManager(real.transform);
            Host.set(real.GetComponent<SequencerController>(), "_menu", menu);
            Host.set(real.GetComponent<SequencerView>(), "_menu", menu);
            Host.set(real.GetComponent<SequencerModel>(), "_prefabActivities", activities);
            fill(real.GetComponent<SequencerView>());
            Host.get<GameObject>(real.GetComponent<SequencerView>(), "_panelCongrats").SetActive(false);
            Host.get<GameObject>(real.GetComponent<SequencerView>(), "_btnOpenMenu").AddComponent<Button>().onClick.AddListener(menu.onClickBtnOpenMenu);
            var back = Host.make("BtnBack", typeof(Button), typeof(NorvovelChangeScene));
            back.transform.SetParent(canvas);
            back.GetComponent<NorvovelChangeScene>().sceneChoose = nameof(NorvovelScenes.Menu);
            back.GetComponent<Button>().onClick.AddListener(back.GetComponent<NorvovelChangeScene>().changeScene);

            var simulation = Host.make("PanelSimulation", typeof(SimulationController), typeof(SimulationView), typeof(SimulationModel));
            simulation.transform.SetParent(canvas);
            simulation.SetActive(false);
            var view = simulation.GetComponent<SimulationView>();
            Host.set(simulation.GetComponent<SimulationModel>(), "_prefabActivities", activities);
            Transform data = blank(simulation.transform, "PanelData");
            Host.set(view, "_panelData", data.gameObject);
            Host.set(view, "_btnGraphemePositions", new[] { GraphemePositions.First, GraphemePositions.Middle, GraphemePositions.Last }.Select(p =>
            {
                var btn = child<BtnGraphemePosition>(data, "Btn" + p);
                Host.set(btn, "_graphemePosition", p);
                btn.gameObject.AddComponent<Button>().onClick.AddListener(() => view.onClickPosition(btn));
                return btn;
            }).ToList());
            var dropdown = child<Dropdown>(data, "DropdownActivity");
            Host.set(view, "_dropdownActivity", dropdown);
            simulationInputs(view, data);
            fill(view);
            dropdown.onValueChanged.AddListener(view.onValueChangedActivity);
            child<Button>(data, "BtnStart").onClick.AddListener(view.onClickStartSimulation);
            child<Button>(simulation.transform, "BtnStop").onClick.AddListener(view.onClickStopSimulation);

            var launcher = Host.make("HandleLauncher", typeof(HandleLauncher)).GetComponent<HandleLauncher>();
            Host.set(launcher, "_panelSequenceReal", real.GetComponent<SequencerController>());
            Host.set(launcher, "_panelSequenceSimulation", simulation.GetComponent<SimulationController>());
        }

        /// <summary>The activity menu: its title, one card an activity (from the MenuCard prefab) and the shared DiscoveryModel.</summary>
        private static MenuManager menuManager(Transform parent)
        {
            var menu = Host.make("Menu", typeof(MenuManager), typeof(MenuAnimator)).GetComponent<MenuManager>();
            menu.transform.SetParent(parent);
            Host.set(menu, "_txtIndexActivity", new List<NorvovelText> { child<NorvovelText>(menu.transform, "TxtIndexActivity") });
            Host.set(menu, "_discoveryModel", child<DiscoveryModel>(menu.transform, "DiscoveryModel"));
            Host.set(menu, "_flexibleContent", (RectTransform)child<ScrollRect>(menu.transform, "ScrollView").transform);
            Host.set(menu, "_scrollView", menu.GetComponentInChildren<ScrollRect>());
            Host.set(menu, "_animator", menu.GetComponent<MenuAnimator>());
            child<Button>(menu.transform, "BtnCloseMenu").onClick.AddListener(menu.onClickBtnCloseMenu);
            child<Button>(menu.transform, "BtnHideMenu").onClick.AddListener(menu.onClickBtnHideMenu);
            menu.onInit += () => { foreach (MenuCard c in menu.GetComponentsInChildren<MenuCard>()) c.name = "MenuCard" + (c.indexActivity + 1); };
            using (Engine.asset())
            {
                var card = Host.make("MenuCard", typeof(MenuCard), typeof(MenuCardAnimator)).GetComponent<MenuCard>();
                Host.set(card, "_animator", card.GetComponent<MenuCardAnimator>());
                Host.set(card, "_spriteActivityStatus", Enum.GetNames(typeof(ActivityStatus)).Select(n => new Sprite { name = "Pearl" + n }).ToList());
                fill(card);
                Host.set(menu, "_prefabMenuCard", card);
            }
            fill(menu);
            return menu;
        }

        /// <summary>A Discovery activity (Sight Words or Vocabulary): its controller, view and model, and its cards Card1..Card5 (Card6).</summary>
        private static GameObject discovery(string name, Type view, Type card)
        {
            using (Engine.asset())
            {
                var go = Host.make(name, typeof(DiscoveryController), view, typeof(DiscoveryModel));
                var cards = Enumerable.Range(1, view == typeof(VocabularyView) ? 6 : 5).Select(i =>
                {
                    var c = (DiscoveryCard)Host.make("Card" + i, card).GetComponent(card);
                    c.transform.SetParent(go.transform);
                    Host.set(c, "_animator", c.gameObject.AddComponent<AnimatorComponent>());
                    fill(c);
                    return c;
                }).ToList();
                Host.set(go.GetComponent(view), "_cards", cards);
                fill(go.GetComponent(view));
                return go;
            }
        }

        #endregion

        #region Helpers

        /// <summary>A child object of that name with the component T.</summary>
        private static T child<T>(Transform parent, string name) where T : Component
        {
            T c = Host.make(name, typeof(T)).GetComponent<T>();
            c.transform.SetParent(parent);
            return c;
        }

        /// <summary>Fills each unset serialized reference, flat, with a blank object named after the field (without its '_', capitalised).</summary>
        private static void fill(Component target) => Host.fill(target, (_, f) => char.ToUpper(f.TrimStart('_')[0]) + f.TrimStart('_').Substring(1), true);

        private static Transform blank(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.transform;
        }

        #endregion
    }
}
