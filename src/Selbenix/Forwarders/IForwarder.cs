/*
 * Defines a generic contract for passing one element of type T onward.
 */
namespace Selbenix.Forwarders
{

    #region IForwarder
    public interface IForwarder<T>
    {
        void Forward(T element);
    }
    #endregion
}
