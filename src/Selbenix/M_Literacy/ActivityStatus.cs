/*
 * Names three activity states, with Done as the zero default value.
 */
namespace Selbenix.M_Literacy
{
    public enum ActivityStatus
    {
        #region ActivityStatus
        Done,       //0
        Current,    //1
        NotDone     //2
        #endregion
    }
}
