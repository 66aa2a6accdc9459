namespace DataLayer.Models
{
    /// <summary>
    /// A user of the web host; only its key is used by the data layer.
    /// </summary>
    public class UserProfile
    {
        public int Id { get; set; }
    }
}
