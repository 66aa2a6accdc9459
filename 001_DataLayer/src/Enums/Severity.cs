namespace DataLayer.Enums
{
    /// <summary>
    /// Severity of a LogMessage, stored as a byte.
    /// </summary>
    public enum Severity : byte
    {
        Warning = 1,
        Information = 2
    }
}
