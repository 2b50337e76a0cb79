/*
 * Builds and drives the activity menu of one sequence. init fills in the sequence title and
 * numbers and spawns one MenuCard per activity. It then plays an intro that shows the menu, marks
 * the first card current and hides the menu again. Coroutines with fixed waits time each show,
 * highlight and hide step, and canDetectInputs gates buttons and card clicks so only one action
 * runs at a time. A card click goes out through onClickMenuCard; the caller answers with update to
 * move the current mark. onInit and onUpdate fire when those runs finish.
 */
using Selbenix.M_Literacy.Activities.Discovery;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Selbenix.M_Literacy.Sequencer.Menu
{
    [RequireComponent(typeof(AudioSource))]
    public class MenuManager : MonoBehaviour
    {
        #region variables
        [SerializeField]
        List<NorvovelText> _txtIndexActivity;
        [SerializeField]
        NorvovelText _txtSequence;
        [SerializeField]
        MenuAnimator _animator;
        [SerializeField]
        DiscoveryModel _discoveryModel;
        [SerializeField]
        ScrollRect _scrollView;
        [SerializeField]
        RectTransform _flexibleContent;
        [SerializeField]
        Transform _spawnMenuCards;
        [SerializeField]
        MenuCard _prefabMenuCard;


        bool canDetectInputs;
        bool canSwitchActivity;
        List<MenuCard> cards;
        AudioSource audioSource;
        Sequence sequence;
        Progression progression;


        MenuAnimator animator => _animator;
        IEnumerable<NorvovelText> txtIndexActivity => _txtIndexActivity;
        NorvovelText txtSequence => _txtSequence;
        DiscoveryModel discoveryModel => _discoveryModel;
        ScrollRect scrollView => _scrollView;
        RectTransform flexibleContent => _flexibleContent;
        Transform spawnMenuCards => _spawnMenuCards;
        MenuCard prefabMenuCard => _prefabMenuCard;
        #endregion variables

        public event Action<MenuCard> onClickMenuCard;
        public event Action onInit;
        public event Action onUpdate;


        #region API

        public void init(Sequence _sequence, Progression _progression)
        {
            sequence = _sequence;
            progression = _progression;
            // init must be the first call: it fetches the AudioSource and the Animator and resets
            // the card list and input flags that every other method uses.
            audioSource = GetComponent<AudioSource>();
            animator.initAnimator();
            cards = new List<MenuCard>();
            canDetectInputs = false;
            canSwitchActivity = false;

            txtSequence.text = string.Join(" ", sequence.keyName.getLocalizedText(true).Split(',').Select(g => g.Trim().getColoredGrapheme()).ToArray());
            foreach (NorvovelText t in txtIndexActivity)
            {
                t.text = sequence.index.ToString();
            }

            int countActivity = sequence.activities.Count();
            float cardHeight = prefabMenuCard.GetComponent<RectTransform>().rect.height;
            // The scroll content is sized to fit every card exactly, e.g. 6 activities with a
            // prefab height of 120 give 720.
            flexibleContent.sizeDelta = new Vector2(flexibleContent.sizeDelta.x, countActivity * cardHeight);

            int index = 0;
            foreach (Activity a in sequence.activities)
            {
                MenuCard card = Instantiate(prefabMenuCard, spawnMenuCards);
                card.onClick += triggerOnClickMenuCard;
                // Every card starts as NotDone, so it can be clicked. The intro then marks card 0 as
                // Current, and switchActivity and displayMenu rely on finding that Current card.
                card.initCard(getActivityName(a), index, ActivityStatus.NotDone);
                card.gameObject.SetActive(true);
                cards.Add(card);
                index++;
            }

            StartCoroutine(displayMenuFirstTime());
        }

        /// <summary>
        /// Only unsubscribes from the cards; the card objects stay in place.
        /// </summary>
        public void destroy()
        {
            foreach (MenuCard m in cards)
            {
                m.onClick -= triggerOnClickMenuCard;
            }
        }

        private void triggerOnClickMenuCard(MenuCard _card)
        {
            // Inputs are locked before the event is raised, so further taps are ignored until
            // update finishes and unlocks them.
            if (canDetectInputs && onClickMenuCard != null)
            {
                canDetectInputs = false;
                onClickMenuCard.Invoke(_card);
            }
        }

        /// <summary>
        /// When _open is true, the menu is first shown and scrolled toward the new card before the
        /// highlight moves.
        /// </summary>
        public void update(int _index, bool _open = false)
        {
            canDetectInputs = false;
            StartCoroutine(switchActivity(_index, _open));
        }

        public void onClickBtnHideMenu()
        {
            if (canDetectInputs)
            {
                animator.playAnimation(MenuAnimation.HideInstant);
                canSwitchActivity = true;
            }
        }

        public void onClickBtnCloseMenu()
        {
            if (canDetectInputs)
            {
                StartCoroutine(displayMenu(false));
            }
        }

        public void onClickBtnOpenMenu()
        {
            StartCoroutine(displayMenu(true));
        }

        /// <summary>
        /// Inputs stay locked after the intro; they first unlock at the end of switchActivity or
        /// displayMenu. At least one card is needed, or ElementAt(0) throws.
        /// </summary>
        private IEnumerator displayMenuFirstTime()
        {
            setScroll(0);
            animator.playAnimation(MenuAnimation.Display);
            yield return new WaitForSeconds(1.5f);

            audioSource.Play();
            cards.ElementAt(0).changeStatus(ActivityStatus.Current);
            yield return new WaitForSeconds(1f);

            animator.playAnimation(MenuAnimation.Hide);
            yield return new WaitForSeconds(1.5f);

            onInit?.Invoke();
        }

        /// <summary>
        /// Timeline: an optional 1.5 s show, then the Current card becomes Done and card _index
        /// becomes Current with a sound, a 1 s pause, a 1.5 s hide, then inputs unlock and onUpdate
        /// fires. One card must be Current or First throws, and _index must be within the card
        /// list.
        /// </summary>
        private IEnumerator switchActivity(int _index, bool _open)
        {
            if (_open)
            {
                setScroll(_index);
                animator.playAnimation(MenuAnimation.Display);
                yield return new WaitForSeconds(1.5f);
            }

            cards.First(c => c.status == ActivityStatus.Current)
                .changeStatus(ActivityStatus.Done);
            audioSource.Play();
            cards.ElementAt(_index).changeStatus(ActivityStatus.Current);
            yield return new WaitForSeconds(1f);

            animator.playAnimation(MenuAnimation.Hide);
            yield return new WaitForSeconds(1.5f);

            canDetectInputs = true;

            onUpdate?.Invoke();
        }

        /// <summary>
        /// Locks inputs for the 2 s wait that covers the show or hide animation, then unlocks them.
        /// </summary>
        private IEnumerator displayMenu(bool _display)
        {
            canDetectInputs = false;
            canSwitchActivity = true;

            if (_display)
            {
                animator.playAnimation(MenuAnimation.Display);
                // Scrolls to the half of the list that holds the Current card.
                setScroll(cards.First(c => c.status == ActivityStatus.Current).indexActivity);
            }
            else
            {
                animator.playAnimation(MenuAnimation.Hide);
            }

            yield return new WaitForSeconds(2f);
            canDetectInputs = true;
        }

        /// <summary>
        /// Builds rich text from the display name. Vocabulary adds its first three words, plus
        /// "..." if there are more (5 words give "w1, w2, w3..."). SightWords adds all its words.
        /// Other activities add their graphemes only when these differ from the sequence's and
        /// number fewer than 6.
        /// </summary>
        private string getActivityName(Activity _activity)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(_activity.getDisplayName());

            // activity.name must be a member name of ActivityName, or Enum.Parse throws.
            ActivityName enumValue = (ActivityName)Enum.Parse(typeof(ActivityName), _activity.name);
            if (enumValue == ActivityName.Vocabulary || enumValue == ActivityName.SightWords)
            {
                sb.Append(": <b>");
                // The shared DiscoveryModel is re-initialized with each such activity to read its
                // words, so afterwards it holds the last activity processed.
                discoveryModel.initModel(_activity, false);

                if (enumValue == ActivityName.Vocabulary)
                {
                    IEnumerable<string> words = discoveryModel.wordsToFind.Select(e => e.word.getColoredWord());
                    sb.Append(string.Join(", ", words.Take(3).ToArray()));
                    if (words.Count() > 3)
                    {
                        sb.Append("...");
                    }
                }
                else
                {
                    sb.Append(string.Join(", ", discoveryModel.wordsToFind.Select(e => e.word.getColoredSightWord()).ToArray()));
                }

                sb.Append("</b>");
            }
            else if (!sequence.graphemes.areEquals(_activity.graphemes, false) && _activity.graphemes.Count() < 6)
            {
                // Names that already end in a question mark get no colon before the graphemes.
                if (!sb.ToString().EndsWith("?", StringComparison.InvariantCultureIgnoreCase))
                {
                    sb.Append(":");
                }
                sb.Append(" <b>");
                sb.Append(string.Join(", ", _activity.graphemes.Select(g => g.getColoredGrapheme()).ToArray()));
                sb.Append("</b>");
            }

            return sb.ToString();
        }

        private void setScroll(int _indexActivity)
        {
            // Integer half of the card count picks top or bottom: with 7 cards the half is 3, so
            // indexes 0–2 scroll to the top (1) and 3–6 to the bottom (0).
            if (_indexActivity < cards.Count() / 2)
            {
                scrollView.verticalNormalizedPosition = 1;
            }
            else
            {
                scrollView.verticalNormalizedPosition = 0;
            }
        }
        #endregion API
    }
}
