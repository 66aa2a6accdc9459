namespace DataLayer.Enums
{
    /// <summary>
    /// The command the UI last asked for, kept in Global.UiCommand; 0 means none.
    /// </summary>
    public enum Request : byte
    {
        Idle = 0
    }
}
