/*
 * Sends one email over SMTP and reports the outcome as an InfoMessage instead of throwing.
 * SendMail builds an SmtpClient from one of two sources: name/value rows read from the database
 * through LaesProperty, or the server, port, SSL and login fields of MailSettings. It then fills
 * in the sender, recipients, subject, body and attachments and sends the message. MakeMailList
 * turns semicolon-separated address strings into entries of the message's address collections.
 * Every call creates its own client and message, and calls share nothing but the constants.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Linq;
using KonvBririZaToolbox.Generel;

namespace IMelroRen.Mail
{
    public class MailHandler
    {
        /// <summary>
        /// Key passed with the stored SMTP password to UBDecrypt when the settings come from the
        /// database.
        /// </summary>
        private const string Secret = "SMTP_PASSWORD_KEY_PLACEHOLDER";
        /// <summary>
        /// Setting names are lower case because LaesProperty lowercases each PropertyNavn before it
        /// becomes a dictionary key, so a row named MailIndstillingerSmtpAdresse still matches.
        /// </summary>
        private const string SmtpAddressField = "mailindstillingersmtpadresse";
        private const string SmtpPortField = "mailindstillingersmtpport";
        private const string SmtpSslEnabledField = "mailindstillingersslenabled";
        private const string SmtpUserNameField = "mailindstillingerbrugernavn";
        private const string SmtpPasswordField = "mailindstillingerpassword";

        private static void MakeMailList(MailAddressCollection collection, string input)
        {
            // Null or empty input adds no address; otherwise each non-empty semicolon-separated part
            // becomes one address, so a trailing semicolon or an empty part is skipped.
            if(string.IsNullOrEmpty(input)) return;
            var mails = input.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var address in mails)
            {
                collection.Add(new MailAddress(address));
            }
        }

        /// <summary>
        /// Maps one result row to a pair, with column 0 lowercased as the key and column 1 as the
        /// value, both read as strings.
        /// </summary>
        private static KeyValuePair<string, string> LaesProperty(System.Data.SqlClient.SqlDataReader dataReader)
        {
            return new KeyValuePair<string, string>(dataReader.GetFieldValue<string>(0).ToLower(), dataReader.GetFieldValue<string>(1));
        }

        /// <summary>
        /// Returns an Infomessage result on success, or an Error result with a message when the
        /// SMTP settings, sender or recipients are missing or any step throws.
        /// </summary>
        public static InfoMessage SendMail(string connectionString, MailSettings input, List<Attachment> attachments = null)
        {
            var res=new InfoMessage();

            try
            {
                SmtpClient smtp = null;
                if (input.UseDbSettings)
                {
                    // Database path: after lowercasing, two rows with the same name make
                    // ToDictionary throw, and the catch turns that into an Error result.
                    var database = new KonvBririZaToolbox.Db.BririZaDatabase(false) { Connectionstring = connectionString };
                    var propertyRows = KonvBririZaToolbox.Db.BririZaDatabase.GetData(database.DbConnection, "select PropertyNavn, PropertyValue from OpsaetningProperty (NOLOCK) where OpsaetningNavn = 'Destinationshaandtering'", LaesProperty, true);
                    var properties = propertyRows.ToDictionary(x => x.Key, x => x.Value);
                    
                    // Address, user name, password and port must all be present as keys, otherwise
                    // smtp stays null and the method returns the missing-setup error; the SSL
                    // setting is optional.
                    if (properties.Any() && properties.ContainsKey(SmtpAddressField) && properties.ContainsKey(SmtpUserNameField) 
                        && properties.ContainsKey(SmtpPasswordField) && properties.ContainsKey(SmtpPortField))
                    {
                        smtp = new SmtpClient(properties[SmtpAddressField]);
                        // An unparsable port such as "25a" gives port 0, because TryParse sets its
                        // out value to 0 on failure.
                        int.TryParse(properties[SmtpPortField], out int port);
                        smtp.Port = port;
                        properties.TryGetValue(SmtpSslEnabledField, out string sslValue);
                        // SSL is on only when the value exists and parses as true, so "True"
                        // enables it, while a missing value or "yes" leaves it off.
                        var sslParsed = bool.TryParse(sslValue, out bool sslEnabled);
                        smtp.EnableSsl = sslParsed && sslEnabled;
                        // Database credentials are used only when both the user name and the
                        // password are non-blank; otherwise the process's default network
                        // credentials are sent.
                        if (properties.ContainsKey(SmtpUserNameField) && !string.IsNullOrWhiteSpace(properties[SmtpUserNameField])
                            && properties.ContainsKey(SmtpPasswordField) &&
                            !string.IsNullOrWhiteSpace(properties[SmtpPasswordField]))
                        {
                            smtp.UseDefaultCredentials = false;

                            var pass = EncryptionSecurity.UBDecrypt(properties[SmtpPasswordField], Secret);
                            smtp.Credentials = new NetworkCredential(properties[SmtpUserNameField], pass);
                        }
                        else
                        {
                            smtp.Credentials = CredentialCache.DefaultNetworkCredentials;
                        }
                    }
                }
                else
                {
                    // Settings path: server, port and SSL come straight from MailSettings, and a
                    // non-null password is passed through Decrypt before use.
                    smtp = new SmtpClient(input.Server)
                    {
                        Port = input.Port,
                        EnableSsl = input.EnableSsl
                    };
                    if (input.UserLogin)
                    {
                        smtp.UseDefaultCredentials = false;
                        if (input.UserPassword != null)
                        {
                            var pass = EncryptionSecurity.Decrypt(input.UserPassword);
                            smtp.Credentials = new NetworkCredential(input.UserName, pass);
                        }
                    }
                    else
                    {
                        smtp.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                }

                // Only the database path can leave smtp null, which happens when one of the four
                // required settings is missing.
                if (smtp == null)
                {
                    return new InfoMessage{InfoType = InfoMessageType.Error, Message = "Ingen SMTP opsætning fundet"};
                }

                // Without From or To nothing is sent and an error is returned.
                if (input.From != null && input.To != null)
                {
                    // MailAddress throws FormatException for a malformed sender or recipient, and
                    // the catch reports that as an Error result.
                    var mail = new MailMessage { From = new MailAddress(input.From) };
                    
                    MakeMailList(mail.To, input.To);

                    // Cc and Bcc are optional, and blank or whitespace-only values add no
                    // recipients.
                    if (input.Cc != null && !string.IsNullOrWhiteSpace(input.Cc))
                        MakeMailList(mail.CC, input.Cc);

                    if (input.Bcc != null && !string.IsNullOrWhiteSpace(input.Bcc))
                        MakeMailList(mail.Bcc, input.Bcc);

                    mail.Subject = input.Subject;
                    mail.IsBodyHtml = input.IsBodyHtml;
                    mail.Body = input.Body;

                    if (attachments != null)
                    {
                        foreach (var attachment in attachments)
                        {
                            // The caller's attachments are added to the message as they are and closed with it after the send.
                            mail.Attachments.Add(attachment);
                        }
                    }
                    // Sends straight to the SMTP server rather than to a pickup directory.
                    smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtp.Send(mail);
                    mail.Dispose();
                    smtp.Dispose();
                }
                else
                {
                    return new InfoMessage{InfoType = InfoMessageType.Error, Message = "Ingen afsender eller modtager angivet"};
                }
                // Reached only when the mail was sent without an exception.
                res.InfoType = InfoMessageType.Infomessage;
            }
            catch (Exception ex)
            {
                // Exceptions from reading settings, decrypting, building addresses or sending all
                // end here, with the FlattenException text as the Message.
                res.InfoType = InfoMessageType.Error;
                res.Message = PritaRen.WinApiHelper.FlattenException(ex);
            }
            // On success InfoType is Infomessage and Message is left unset.
            return res;
        }
    }
}
