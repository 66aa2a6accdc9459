namespace DataLayer.Enums
{
    /// <summary>
    /// How users sign in; stored by name in HiTrackConfig.AuthenticationType.
    /// </summary>
    public enum AuthenticationType
    {
        Local
    }
}
