namespace Selbenix.Checkers
{
    /// <summary>
    /// General interface for checkers
    /// </summary>
    /// <typeparam name="T">The type of the object the checker is handling</typeparam>
    public interface IChecker<T>
    {

        #region IChecker
        /// <summary>
        /// Tests if the given object is acceptable by the checker
        /// </summary>
        /// <param name="obj">The object the test is applied to</param>
        /// <returns>True if the object is acceptable</returns>
        bool Accept(T obj);
        #endregion
    }
}
