namespace IMelroRen.Mail
{
    /// <summary>
    /// One message for MailHandler.SendMail and, unless UseDbSettings is set, the SMTP server to
    /// send it through. To, Cc and Bcc hold semicolon-separated addresses; UserPassword is
    /// encrypted with EncryptionSecurity.Encrypt.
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
