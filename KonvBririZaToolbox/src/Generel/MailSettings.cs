namespace KonvBririZaToolbox.Generel
{
    /// <summary>
    /// One mail to send and the SMTP server to send it with. With UseDbSettings the server
    /// settings are read from the database instead; UserPassword is stored encrypted.
    /// </summary>
    public class MailSettings
    {
        public bool UseDbSettings { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
        public bool EnableSsl { get; set; }
        public bool UserLogin { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool IsBodyHtml { get; set; }
    }
}
