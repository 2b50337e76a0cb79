/*
 * Base of every literacy activity's model: it picks the items of one activity (initModel), marks
 * the found one and moves on (updateModel), and tells whether the activity is over. In loop mode
 * the items start again once all are found. The view listens to onInit and onUpdate.
 */
using System;
using UnityEngine;

namespace Selbenix.M_Literacy.Activities
{
    public abstract class ActivityModel : MonoBehaviour
    {
        #region Variables
        private bool loop;

        /// <summary>
        /// The lesson's progression the activity is played at, as given to the controller.
        /// </summary>
        public Progression progression { get; set; }

        public event Action onInit;
        public event Action onUpdate;
        #endregion

        #region API
        public void initModel(Activity _activity, bool _loop)
        {
            loop = _loop;
            hookInitModel(_activity);
            onInit?.Invoke();
        }
        protected virtual void hookInitModel(Activity _activity) { }

        public void updateModel()
        {
            hookUpdateModel();
            if (loop && isActivityEnded())
            {
                loopModel();
            }
            onUpdate?.Invoke();
        }
        protected virtual void hookUpdateModel() { }

        public bool isActivityEnded()
        {
            return hookIsActivityEnded();
        }
        protected abstract bool hookIsActivityEnded();

        protected virtual void loopModel() { }
        #endregion
    }
}
