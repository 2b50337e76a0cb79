namespace Selbenix.M_Server
{
    // Please follow the same order as the ServerClass
    public enum ServerClass
    {
        #region ServerClass
        User,
        Session,
        Device,
        Devices,
        NorvovelApp,
        SavTicket,
        Other
        #endregion
    }
}
