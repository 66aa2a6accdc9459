namespace DataLayer.Enums
{
    /// <summary>
    /// Severity of a LogMessage, stored as a byte; SettingsManager writes 1 for a warning.
    /// </summary>
    public enum Severity : byte
    {
        Warning = 1,
        Information = 2
    }
}
