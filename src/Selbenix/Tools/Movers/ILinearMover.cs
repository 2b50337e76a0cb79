namespace Selbenix.Tools.Movers
{
    public interface ILinearMover
    {
        #region ILinearMover
        /// <summary>
        /// Activate the translation
        /// </summary>
        void StartTranslation();

        /// <summary>
        /// Stop the translation
        /// </summary>
        void StopTranslation();
        #endregion
    }
}
