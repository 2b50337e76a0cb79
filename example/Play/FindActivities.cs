// The host's part for the literacy activities that ask the child to find and recognise: the prefabs of What Is,
// I Spy, What Do You See, What Do You Hear, Different Graphemes For Same Sound and Different Sounds For Same
// Grapheme (with the KK or LORRENIX view and model of the app) for the Sequencer and the simulator, the simulator's
// grapheme and tag fields, and the free-play scene WhatDoYouSeeFree.
using System;
using System.Collections.Generic;
using System.Linq;
using Selbenix.Framework;
using Selbenix.Framework.UI;
using Selbenix.M_Detection;
using Selbenix.M_Literacy;
using Selbenix.M_Literacy.Activities;
using Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound;
using Selbenix.M_Literacy.Activities.DifferentGraphemeForSameSound.MagicPhonics;
using Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme;
using Selbenix.M_Literacy.Activities.DifferentSoundsForSameGrapheme.MagicPhonics;
using Selbenix.M_Literacy.Activities.ISpy;
using Selbenix.M_Literacy.Activities.ISpy.MagicPhonics;
using Selbenix.M_Literacy.Activities.WhatDoYou;
using Selbenix.M_Literacy.Activities.WhatDoYou.Hear;
using Selbenix.M_Literacy.Activities.WhatDoYou.Hear.JalbeVel;
using Selbenix.M_Literacy.Activities.WhatDoYou.See;
using Selbenix.M_Literacy.Activities.WhatDoYou.See.Free;
using Selbenix.M_Literacy.Activities.WhatDoYou.See.JalbeVel;
using Selbenix.M_Literacy.Activities.WhatIs;
using Selbenix.M_Literacy.Activities.WhatIs.JalbeVel;
using Selbenix.M_Literacy.Sequencer.Simulation;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class LiteracyScenes
    {
        #region Find activities

        /// <summary>The prefabs of the find activities, with the KK view (and model) in KK and the LORRENIX one in LORRENIX.</summary>
        public static IEnumerable<GameObject> findActivities()
        {
            bool jalbeVel = Host.app == NorvovelAppString.KK, phonics = Host.app == NorvovelAppString.LORRENIX;
            yield return whatIs(jalbeVel);
            yield return iSpy(phonics);
            yield return whatDoYou("WhatDoYouSee", jalbeVel ? typeof(WhatDoYouSeeKKController) : typeof(WhatDoYouController), jalbeVel ? typeof(WhatDoYouSeeKKView) : typeof(WhatDoYouSeeView), typeof(WhatDoYouModel));
            yield return whatDoYou("WhatDoYouHear", typeof(WhatDoYouHearController), jalbeVel ? typeof(WhatDoYouHearKKView) : typeof(WhatDoYouHearView), typeof(WhatDoYouHearModel));
            yield return differentGraphemes(phonics);
            yield return differentSounds(phonics);
        }

        /// <summary>What Is: the picture (ImgWord), the stamp card (Card) and the word button (BtnWord).</summary>
        private static GameObject whatIs(bool _jalbeVel)
        {
            using (Engine.asset())
            {
                var go = Host.make("WhatIs", typeof(WhatIsController), _jalbeVel ? typeof(WhatIsKKView) : typeof(WhatIsView), _jalbeVel ? typeof(WhatIsKKModel) : typeof(WhatIsLORRENIXModel));
                var view = go.GetComponent<WhatIsView>();
                Host.set(view, "_card", readCard(typeof(GraphemeReadCard), go.transform, "Card", 960, 400));
                fill(view);
                child<Button>(go.transform, "BtnWord").onClick.AddListener(view.triggerOnClickWord);
                return go;
            }
        }

        /// <summary>I Spy: six word cards Card1..Card6 to stamp or tap.</summary>
        private static GameObject iSpy(bool _phonics)
        {
            using (Engine.asset())
            {
                var go = Host.make("ISpy", typeof(ISpyController), _phonics ? typeof(ISpyLORRENIXView) : typeof(ISpyView), typeof(ISpyModel));
                Host.set(go.GetComponent<ISpyView>(), "_cards", Enumerable.Range(1, 6)
                    .Select(i => (WordPieceReadClickableCard)readCard(typeof(WordPieceReadClickableCard), go.transform, "Card" + i, 320 * i - 160, 400, 300)).ToList());
                fill(go.GetComponent<ISpyView>());
                return go;
            }
        }

        /// <summary>What Do You See or Hear: the stamp card (Card), the word card prefab and its 1, 2 and 3 places; Hear adds the
        /// teacher (ImgTeacher) and its button (BtnTeacher).</summary>
        private static GameObject whatDoYou(string _name, Type _controller, Type _view, Type _model, bool _asset = true)
        {
            using (_asset ? Engine.asset() : null)
            {
                var go = Host.make(_name, _controller, _view, _model);
                var view = (WhatDoYouView)go.GetComponent(_view);
                Host.set(view, "_card", readCard(typeof(GraphemeReadCard), go.transform, "Card", 960, 400));
                using (Engine.asset())
                    Host.set(view, "_prefabWhatDoYouWordCard", Host.add<WhatDoYouWordCard>(null, "WordCard"));
                for (int n = 1; n <= 3; n++)
                    Host.set(view, "_position" + n, Enumerable.Range(1, n).Select(i => blank(go.transform, $"Position{n}{i}")).ToList());
                if (view is WhatDoYouHearView hear)
                {
                    Host.set(hear, "imgTeacher", Host.add<ImageWithState>(go, "ImgTeacher"));
                    child<Button>(go.transform, "BtnTeacher").onClick.AddListener(hear.triggerOnClickTeacher);
                }
                fill(view);
                return go;
            }
        }

        /// <summary>Different Graphemes For Same Sound: a card Card1, Card2 for each of the two graphemes.</summary>
        private static GameObject differentGraphemes(bool _phonics)
        {
            using (Engine.asset())
            {
                var view = _phonics ? typeof(DifferentGraphemesForSameSoundLORRENIXView) : typeof(DifferentGraphemesForSameSoundView);
                var go = Host.make("DifferentGraphemesForSameSound", typeof(DifferentGraphemesForSameSoundController), view, typeof(DifferentGraphemesForSameSoundModel));
                Host.set(go.GetComponent(view), "_cards", Enumerable.Range(1, 2)
                    .Select(i => (DifferentGraphemesForSameSoundCard)readCard(typeof(DifferentGraphemesForSameSoundCard), go.transform, "Card" + i, 640 * i, 400)).ToList());
                fill(go.GetComponent(view));
                return go;
            }
        }

        /// <summary>Different Sounds For Same Grapheme: the two example pictures Image1, Image2 (tap to hear), the drop areas
        /// Area1, Area2 under them, and six word cards Word1..Word6 to drag onto an area (or tap).</summary>
        private static GameObject differentSounds(bool _phonics)
        {
            using (Engine.asset())
            {
                var type = _phonics ? typeof(DifferentSoundsForSameGraphemeLORRENIXView) : typeof(DifferentSoundsForSameGraphemeView);
                var go = Host.make("DifferentSoundsForSameGrapheme", typeof(DifferentSoundsForSameGraphemeController), type, typeof(DifferentSoundsForSameGraphemeModel));
                var view = go.GetComponent(type);
                Host.set(view, "_images", Enumerable.Range(1, 2).Select(i =>
                    Host.place(Host.make("Image" + i, typeof(NorvovelImage), typeof(ClickableCard)), go.transform, 640 * i, 1000, 300, 200).GetComponent<NorvovelImage>()).ToList());
                Host.set(view, "_dropArea", Enumerable.Range(1, 2).Select(i =>
                    Host.place(Host.make("Area" + i, typeof(DropAreaCard), typeof(Image)), go.transform, 640 * i, 700, 600, 300).GetComponent<DropAreaCard>()).ToList());
                Host.set(view, "_cards", Enumerable.Range(1, 6).Select(i =>
                {
                    var card = Host.place(Host.make("Word" + i, typeof(DifferentSoundsForSameGraphemeCard), typeof(ClickableCard)), go.transform, 300 * i - 90, 200, 250, 120).GetComponent<DifferentSoundsForSameGraphemeCard>();
                    Host.set(card, "_clickableCard", card.GetComponent<ClickableCard>());
                    fill(card);
                    return card;
                }).ToList());
                Host.set(view, "_illustrationDSFSG", new[] { "beard", "bear", "moon", "wood", "cow", "row", "bath", "they" }
                    .Select(w => new IllustrationDSFSG { word = w, sprite = Host.sprite(w) }).ToList());
                fill(view);
                return go;
            }
        }

        /// <summary>A card that reads pieces (its own reading area and detector) and takes taps, with its animator.</summary>
        private static Component readCard(Type _type, Transform _parent, string _name, float _x, float _y, float _size = 500)
        {
            var card = Host.place(Host.make(_name, _type), _parent, _x, _y, _size, _size).GetComponent(_type);
            Host.set(card, "_animator", card.gameObject.AddComponent<AnimatorComponent>());
            Host.set(card.GetComponent<PieceDetector>(), "configFile", new TextAsset());
            fill(card);
            return card;
        }

        #endregion

        #region Free play

        /// <summary>What Do You See in free play: its manager starts the activity, which shows the words of any grapheme stamped on Card.</summary>
        public static void whatDoYouSeeFree()
        {
            Transform canvas = freePlayCanvas();
            var activity = whatDoYou("WhatDoYouSeeFree", typeof(WhatDoYouSeeFreeController), typeof(WhatDoYouSeeFreeView), typeof(WhatDoYouSeeFreeModel), false);
            activity.transform.SetParent(canvas);
            Host.set(Host.make("WhatDoYouSeeFreeManager", typeof(WhatDoYouSeeFreeManager)).GetComponent<WhatDoYouSeeFreeManager>(), "controller", activity.GetComponent<WhatDoYouSeeFreeController>());
        }

        #endregion
    }
}
