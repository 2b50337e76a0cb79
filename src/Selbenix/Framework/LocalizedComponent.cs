/*
 * Declares a single parameterless Refresh method for implementing components to provide.
 */
namespace Selbenix.Framework
{
    public interface LocalizedComponent
    {
        #region LocalizedComponent
        void Refresh();
        #endregion
    }
}
