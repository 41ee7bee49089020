using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Magazyn.Model
{
    /// <summary>
    /// Sends the order e-mails from the store's address through its SMTP server.
    /// </summary>
    public static class KonfiguracjaKomunikacji
    {
        #region Ustawienia
        public static string EmailAutomatu { get; set; }
        public static string EmailKopii { get; set; }
        /// <summary>
        /// "host" or "host:port"; port 25 when none is given, 587 is secured with STARTTLS.
        /// </summary>
        public static string SMTPAutomatu { get; set; }
        public static string NaglowekMaila { get; set; }
        public static string StopkaMaila { get; set; }
        /// <summary>
        /// Encrypted, as stored in the settings.
        /// </summary>
        public static string HasloMaila { get; set; }
        /// <summary>
        /// Why the last message was not sent.
        /// </summary>
        public static string ExceptionWiadomosc { get; set; }
        #endregion

        #region Metody
        /// <summary>
        /// Sends with the stored settings.
        /// </summary>
        public static bool WyslijZamowienie(string adresat, string temat, string tresc)
        {
            return WyslijZamowienie(adresat, temat, tresc, EmailAutomatu, NaglowekMaila, StopkaMaila, SMTPAutomatu, HasloMaila);
        }

        /// <summary>
        /// Sends a message of the header, the text and the footer; true when the server took it.
        /// </summary>
        public static bool WyslijZamowienie(string adresat, string temat, string tresc, string emailAutomatu,
            string naglowek, string stopka, string smtp, string hasloZaszyfrowane)
        {
            try
            {
                string[] serwer = smtp.Split(':');
                int port = serwer.Length > 1 ? int.Parse(serwer[1]) : 25;
                using (SmtpClient klient = new SmtpClient(serwer[0], port))
                using (MailMessage wiadomosc = new MailMessage(emailAutomatu, adresat))
                {
                    wiadomosc.Subject = temat;
                    wiadomosc.SubjectEncoding = Encoding.UTF8;
                    wiadomosc.Body = naglowek + "\r\n" + tresc + "\r\n" + stopka;
                    wiadomosc.BodyEncoding = Encoding.UTF8;
                    klient.EnableSsl = port == 587;
                    string haslo = ObslugaSecureString.SecureStringToString(SzyfrowanieStringow.Decrypt(hasloZaszyfrowane, SzyfrowanieStringow.Klucz));
                    if (haslo.Length > 0)
                    {
                        klient.Credentials = new NetworkCredential(emailAutomatu, haslo);
                    }
                    klient.Send(wiadomosc);
                }
                return true;
            }
            catch (Exception ex)
            {
                ExceptionWiadomosc = ex.Message;
                return false;
            }
        }
        #endregion
    }
}
