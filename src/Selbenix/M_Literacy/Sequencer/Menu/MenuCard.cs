/*
 * One row of the activity menu: it shows the numbered activity name and a pearl sprite for its
 * status, and the current row is bold and bounces. Clicks go out through onClick to MenuManager
 * only while the card is NotDone. initCard must run before changeStatus, because it fetches the
 * Animator that the Current status plays.
 */
using Selbenix.M_Literacy.Activities.Discovery;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selbenix.M_Literacy.Sequencer.Menu
{
    public class MenuCard : MonoBehaviour, IPointerClickHandler
    {
        #region variables
        [Header("Card Components")]
        [SerializeField]
        private NorvovelText _txtActivity;
        [SerializeField]
        private NorvovelImage _imgPearl;
        [SerializeField]
        private MenuCardAnimator _animator;

        [Header("Others")]
        [SerializeField]
        List<Sprite> _spriteActivityStatus;


        MenuManager view;


        NorvovelText txtActivity => _txtActivity;
        NorvovelImage imgPearl => _imgPearl;
        MenuCardAnimator animator => _animator;
        IEnumerable<Sprite> spriteActivityStatus => _spriteActivityStatus;

        public int indexActivity { get; private set; }
        public ActivityStatus status { get; private set; }

        #endregion variables

        #region API

        public void initCard(string _activityName, int _index, ActivityStatus _status)
        {
            // Throws when the sprite count differs from the number of ActivityStatus values,
            // before any state changes.
            if (spriteActivityStatus.Count() != Enum.GetValues(typeof(ActivityStatus)).Length)
            {
                throw new MissingComponentException("You need one sprite by ActivityStatus");
            }

            animator.initAnimator();
            // The shown number is one-based while indexActivity stays zero-based: index 0 with
            // "Read" shows "1. Read".
            txtActivity.text = _index + 1 + ". " + _activityName;
            indexActivity = _index;
            changeStatus(_status);
        }

        public void changeStatus(ActivityStatus _status)
        {
            status = _status;
            imgPearl.setSprite(spriteActivityStatus.ElementAt((int)status));

            // Only Current plays the bounce, and it plays again on every call that sets Current.
            switch (status)
            {
                case ActivityStatus.NotDone:
                case ActivityStatus.Done:
                    txtActivity.fontStyle = FontStyle.Normal;
                    break;
                case ActivityStatus.Current:
                    txtActivity.fontStyle = FontStyle.Bold;
                    animator.playAnimation();
                    break;
            }
        }

        public event Action<MenuCard> onClick;
        public void OnPointerClick(PointerEventData _eventData)
        {
            // Done and Current cards ignore clicks.
            if (status == ActivityStatus.NotDone)
            {
                onClick?.Invoke(this);
            }
        }



        #endregion API
    }
}
