/*
 * Names two card states, with Normal as the default and Active.
 */
namespace Selbenix.M_Literacy.Activities.Write
{
    public enum WriteCardState
    {
        #region WriteCardState
        Normal,
        Active
        #endregion
    }
}
