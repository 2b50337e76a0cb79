using UnityEngine;

namespace Selbenix.Tools.Timers
{
    public interface ITimer
    {
        #region ITimer
        /// <summary>
        /// Start the timer operation
        /// </summary>
        void Start();

        /// <summary>
        /// Stop the timer operation if it was started
        /// </summary>
        void Stop();
        #endregion
    }
}
