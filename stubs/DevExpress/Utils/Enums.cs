// Stands in for the DevExpress.Utils option types the product sets: DefaultBoolean, FormatType,
// FormatInfo (a display format), GroupStyle and Locations.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public enum FormatType
    {
        None,
        DateTime
    }

    public enum GroupStyle
    {
        Default,
        Light
    }

    public enum Locations
    {
        Default,
        Top,
        Bottom
    }

    /// <summary>The format string an editor shows its value with.</summary>
    public class FormatInfo
    {
        private string _formatString = string.Empty;

        internal System.Action Changed;

        public string FormatString { get => _formatString; set { _formatString = value ?? string.Empty; Changed?.Invoke(); } }

        public FormatType FormatType { get; set; }
    }
}
