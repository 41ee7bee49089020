/*
 * Each property reads and writes the user-scoped value of its own name through the
 * ApplicationSettingsBase indexer, and a value not yet saved comes from its DefaultSettingValue.
 * UstawieniaAPP.Czytaj copies these into the static classes at start.
 */
using System.Configuration;

namespace Magazyn.Properties
{
    /// <summary>
    /// The program's settings, saved per user. The defaults reach a local MySQL/MariaDB database
    /// "magazyn" as user "magazyn" with no password; the passwords are stored encrypted.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        [UserScopedSetting, DefaultSettingValue("localhost")]
        public string Serwer { get { return (string)this["Serwer"]; } set { this["Serwer"] = value; } }

        [UserScopedSetting, DefaultSettingValue("magazyn")]
        public string Baza { get { return (string)this["Baza"]; } set { this["Baza"] = value; } }

        [UserScopedSetting, DefaultSettingValue("magazyn")]
        public string Login { get { return (string)this["Login"]; } set { this["Login"] = value; } }

        /// <summary>
        /// Encrypted; the empty default makes Decrypt return an empty password, so the connection
        /// gives none.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string HasloSQL { get { return (string)this["HasloSQL"]; } set { this["HasloSQL"] = value; } }

        /// <summary>
        /// Parsed by name into the TypSQL enum.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("MySQL")]
        public string TypSQL { get { return (string)this["TypSQL"]; } set { this["TypSQL"] = value; } }

        /// <summary>
        /// Sender of the order e-mails, and the login name for the SMTP server.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string EmailAutomatu { get { return (string)this["EmailAutomatu"]; } set { this["EmailAutomatu"] = value; } }

        /// <summary>
        /// "host" or "host:port"; without a port 25 is used.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string SMTPAutomatu { get { return (string)this["SMTPAutomatu"]; } set { this["SMTPAutomatu"] = value; } }

        /// <summary>
        /// Encrypted; when it decrypts to nothing, no SMTP login is sent.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string HasloMaila { get { return (string)this["HasloMaila"]; } set { this["HasloMaila"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string EmailKopii { get { return (string)this["EmailKopii"]; } set { this["EmailKopii"] = value; } }

        /// <summary>
        /// Put before the order text, on its own line; the footer below goes after it.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string NaglowekMaila { get { return (string)this["NaglowekMaila"]; } set { this["NaglowekMaila"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string StopkaMaila { get { return (string)this["StopkaMaila"]; } set { this["StopkaMaila"] = value; } }

        /// <summary>
        /// Encrypted; while empty, App opens the main window without asking for a password.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string HasloProgramu { get { return (string)this["HasloProgramu"]; } set { this["HasloProgramu"] = value; } }
    }
}
