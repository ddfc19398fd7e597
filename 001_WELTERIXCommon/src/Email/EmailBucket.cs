/*
 * Holds SMTP server settings together with a MailMessage as plain get/set properties: address,
 * port, user, password, SSL flag and sender. There is no validation and there are no defaults
 * beyond the field defaults. Nothing is sent from here; other code reads these values to send the
 * message.
 */
using System.Net.Mail;

namespace WELTERIX.Common.Email
{
    public class EmailBucket
    {
        private string smtpAddress;
        private int smtpPort;

        private string smtpUser;
        private string smtpPassword;
        private bool smtpSSL;
        private string smtpFrom;

        /// <summary>
        /// The message is held by reference, so changes made to it after assignment are seen
        /// through EmailMessage.
        /// </summary>
        private MailMessage emailMessage;

        public string SmtpAddress
        {
            get { return smtpAddress; }
            set { smtpAddress = value; }
        }

        public int SmtpPort
        {
            get { return smtpPort; }
            set { smtpPort = value; }
        }

        public string SmtpFrom
        {
            get { return smtpFrom; }
            set { smtpFrom = value; }
        }

        public string SmtpUser
        {
            get { return smtpUser; }
            set { smtpUser = value; }
        }

        public string SmtpPassword
        {
            get { return smtpPassword; }
            set { smtpPassword = value; }
        }

        public bool SmtpSSL
        {
            get { return smtpSSL; }
            set { smtpSSL = value; }
        }

        public MailMessage EmailMessage
        {
            get { return emailMessage; }
            set { emailMessage = value; }
        }
    }
}
