namespace DataLayer.Models
{
    /// <summary>
    /// The single row (Id 1) of settings shared between the server and UI.
    /// </summary>
    public class Global
    {
        [System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public int Version { get; set; }
        public byte UiCommand { get; set; }
        public int LastConnectRequest { get; set; }
    }
}
