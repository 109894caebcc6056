using System.Collections.Generic;

namespace KonvBririZaToolbox.Generel
{
    public enum InfoMessageType
    {
        Infomessage,
        Error
    }

    /// <summary>
    /// One result message: its kind, the text, a detail text and the id it concerns.
    /// </summary>
    public class InfoMessage
    {
        public InfoMessageType InfoType { get; set; }
        public string Message { get; set; }
        public string Detail { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// The messages one call returns.
    /// </summary>
    public class InfoMessages : List<InfoMessage>
    {
        public void AddError(string message, string detail, int id = -1)
        {
            Add(new InfoMessage { InfoType = InfoMessageType.Error, Message = message, Detail = detail, Id = id });
        }

        public void AddSucces(string message, string detail, int id)
        {
            Add(new InfoMessage { InfoType = InfoMessageType.Infomessage, Message = message, Detail = detail, Id = id });
        }
    }
}
