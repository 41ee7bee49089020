/*
 * Backs the settings window: the constructor copies the saved values from Properties.Settings into
 * editable properties, and the three passwords are entered as SecureString, where an empty entry
 * means keep the value already in use. Zastosuj is enabled only while the program password and its
 * repetition agree. It writes the settings file, copies the saved values into the static
 * ObslugaSQL, KonfiguracjaKomunikacji and ObslugaOkien, and then writes KonfiguracjaKonsoli.config
 * from the same saved values. TestPolaczenia temporarily swaps the typed database values into
 * ObslugaSQL and restores them afterwards, and WiadomoscTestowa sends a sample mail with the typed
 * mail settings.
 */
using Magazyn.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;

namespace Magazyn.ModelWidoku
{
    internal class ModelWidokuUstawienia : AktywneOkna, INotifyPropertyChanged
    {
        #region Konstruktor
        public ModelWidokuUstawienia()
        {
            // The constructor reads no password; HasloSQL, HasloMaila and the program passwords
            // start empty, so saving without typing them keeps the stored ones.
            PelnaWersja = false;
            ustawienia = new Properties.Settings(); //otwieranie pliku z lokalnymi ustawieniami
            // Starts as true because both program password fields are empty.
            ZgodneHasla = true;

            Serwer = ustawienia.Serwer;
            Baza = ustawienia.Baza;
            Login = ustawienia.Login;

            EmailAutomatu = ustawienia.EmailAutomatu;
            SMTPAutomatu = ustawienia.SMTPAutomatu;

            TypSQL wybranyTyp; //conajmniej szybkie załadowanie ostatniego wybranego typu bazy danych
            // If the stored text is not a TypSQL name, TryParse fails and the enum's default value
            // is used.
            Enum.TryParse(ustawienia.TypSQL, out wybranyTyp);
            WybranyTypSQL = wybranyTyp;


            EmailKopii = ustawienia.EmailKopii;
            NaglowekMaila = ustawienia.NaglowekMaila;
            StopkaMaila = ustawienia.StopkaMaila;
        }
        #endregion
        #region Właściwości
        public bool PelnaWersja { get; set; }
        //aktualne ustawienia na oknie do zmiany i testów
        public string Serwer { get; set; }
        public string Baza { get; set; }
        public string Login { get; set; }
        /// <summary>
        /// Null or empty means keep the stored encrypted SQL password.
        /// </summary>
        public SecureString HasloSQL { get; set; }
        public string EmailAutomatu { get; set; }
        public string EmailKopii { get; set; }
        public string SMTPAutomatu { get; set; }
        public string NaglowekMaila { get; set; }
        public string StopkaMaila { get; set; }
        public SecureString HasloMaila { get; set; }
        /// <summary>
        /// Read by the can-execute check of Zastosuj and kept up to date by
        /// SprawdzenieZgodnosciHasel whenever either program password field is set.
        /// </summary>
        public bool ZgodneHasla { get; set; }


        private SecureString _hasloProgramu;
        /// <summary>
        /// Each assignment rechecks agreement with the repeated password.
        /// </summary>
        public SecureString HasloProgramu
        {

            get
            {
                return _hasloProgramu;
            }
            set
            {
                _hasloProgramu = value;
                SprawdzenieZgodnosciHasel();
            }
        }
        private SecureString _powtorzoneHasloProgramu;
        public SecureString PowtorzoneHasloProgramu
        {
            get
            {
                return _powtorzoneHasloProgramu;
            }
            set
            {
                _powtorzoneHasloProgramu = value;
                SprawdzenieZgodnosciHasel();
            }
        }

        private TypSQL _wybranyTyp;
        /// <summary>
        /// Raises its own change notification, unlike the plain auto-properties above.
        /// </summary>
        public TypSQL WybranyTypSQL { 
            get 
            { 
                return _wybranyTyp; 
            }
            set 
            { 
                _wybranyTyp = value;
                OnPropertyChanged(new string[] { "WybranyTypSQL" });
            } 
        }
        #endregion
        #region Ustawienia
        /// <summary>
        /// Settings store opened in the constructor; ZapisanieUstawien writes to it and the apply
        /// path reads back from it.
        /// </summary>
        private Properties.Settings ustawienia;
        #endregion
        #region Komendy
        #region Zastosuj
        private ICommand _zastosuj;
        public ICommand Zastosuj
        {
            get
            {
                if (_zastosuj == null)
                {
                    _zastosuj = new RelayCommand(argument =>
                    {
                        // Order matters: the statics and the console file are refreshed from what
                        // was just saved, so saving must come first.
                        ZapisanieUstawien();
                        WczytanieAktualnychWartosci();
                        GenerujPlikKonfiguracyjnyKonsoli();
                    },
                    argument =>
                    {
                        // Apply stays disabled while the two program password entries disagree.
                        if (ZgodneHasla == true)
                        {
                            return true;
                        }
                        return false;
                    });
                }
                return _zastosuj;
            }
        }
        #endregion

        #region Test połączenia
        private ICommand _testPolaczenia;
        public ICommand TestPolaczenia
        {
            get
            {
                if (_testPolaczenia == null)
                {
                    _testPolaczenia = new RelayCommand(argument =>
                    {
                        SprawdzPolaczenie();
                    },
                    argument =>
                    {

                        return true;

                    });
                }
                return _testPolaczenia;
            }
        }

        #endregion

        #region Wiadomość testowa
        private ICommand _wiadomoscTestowa;
        public ICommand WiadomoscTestowa
        {
            get
            {
                if (_wiadomoscTestowa == null)
                {
                    _wiadomoscTestowa = new RelayCommand(argument =>
                    {
                        // A newly typed mail password is encrypted the way the settings keep it;
                        // otherwise the encrypted password already in use is sent.
                        string haslo = "";
                        if (HasloMaila != null && HasloMaila.Length > 0)
                        {
                            haslo = SzyfrowanieStringow.Encrypt(ObslugaSecureString.SecureStringToString(HasloMaila), "ENCRYPTION_KEY_PLACEHOLDER");
                        }
                        else
                        {
                            haslo = KonfiguracjaKomunikacji.HasloMaila;
                        }
                        // Sample order table body for the test mail.
                        string tabelaMaila = $"opis narzędzia " +
                                $"numer_katalogowy  " +
                                $"szt. ilość\r\n";
                        // Uses the values typed in the window, not the saved ones; on false the
                        // message adds KonfiguracjaKomunikacji.ExceptionWiadomosc.
                        if (KonfiguracjaKomunikacji.WyslijZamowienie(EmailKopii, "Automatyczna wiadomość testowa",
                            tabelaMaila, EmailAutomatu, NaglowekMaila, StopkaMaila, SMTPAutomatu, haslo) == true)
                        {
                            MessageBox.Show("Wiadomość została wysłana.");
                        }
                        else
                        {
                            MessageBox.Show("Błąd wysyłania wiadomości \r\n" + KonfiguracjaKomunikacji.ExceptionWiadomosc);
                        }
                    },
                    argument =>
                    {

                        return true;

                    });
                }
                return _wiadomoscTestowa;
            }
        }

        #endregion

        #region Anuluj
        private ICommand _anuluj;
        public ICommand Anuluj
        {
            get
            {
                if (_anuluj == null)
                {
                    _anuluj = new RelayCommand(argument =>
                    {
                        // Closes the window without saving; edits remain only in this discarded
                        // view model.
                        ZamknijOkno();
                    },
                    argument => { return true; });
                }
                return _anuluj;
            }
        }
        #endregion
        #endregion Komendy
        #region Metody


        /// <summary>
        /// Łaczy sie z bazą używając ustawień wpisanych w oknie (gdy hasło nie jest wpisane - hasła zapisanego). Odczytuje ilość rekordów z tabeli pracownicy.
        /// Po teście wracają zapisane ustawienia.
        /// </summary>
        private void SprawdzPolaczenie()
        {
            // Any reachable database with a pracownicy table returns a count, so a non-empty
            // result means success.
            string zapytanie = "select count(*) from pracownicy;";
            List<Parametr> listaParametrow = new List<Parametr>();
            // The values in use are saved first, because the test runs through the static
            // ObslugaSQL and must not leave the typed values behind.
            string serwer = ObslugaSQL.Serwer, baza = ObslugaSQL.Baza, login = ObslugaSQL.Login, hasloSQL = ObslugaSQL.HasloSQL;
            TypSQL typ = ObslugaSQL.WybranyTyp;
            ObslugaSQL.Serwer = Serwer;
            ObslugaSQL.Baza = Baza;
            ObslugaSQL.Login = Login;
            ObslugaSQL.WybranyTyp = WybranyTypSQL;
            // Without a typed password the stored one stays in ObslugaSQL, so the test combines
            // the typed server with the saved password.
            if (HasloSQL != null && HasloSQL.Length > 0)
            {
                ObslugaSQL.HasloSQL = SzyfrowanieStringow.Encrypt(ObslugaSecureString.SecureStringToString(HasloSQL), "ENCRYPTION_KEY_PLACEHOLDER");
            }
            // An empty or whitespace result shows no message here.
            if (!string.IsNullOrWhiteSpace(ObslugaSQL.OdczytajSQL(zapytanie, listaParametrow)))
            {
                MessageBox.Show("Poprawne połącznie z bazą.");
            }
            // Restoring runs regardless of the test's outcome, as long as OdczytajSQL returns
            // instead of throwing.
            ObslugaSQL.Serwer = serwer;
            ObslugaSQL.Baza = baza;
            ObslugaSQL.Login = login;
            ObslugaSQL.HasloSQL = hasloSQL;
            ObslugaSQL.WybranyTyp = typ;
        }

        /// <summary>
        /// Zapisuje aktualne ustawienia w pliku.
        /// </summary>
        private void ZapisanieUstawien()
        {
            ustawienia.Serwer = Serwer;
            ustawienia.Baza = Baza;
            ustawienia.Login = Login;
            // Each password is replaced only when a new one was typed; otherwise the value in use
            // is written back, so an empty field keeps the current password.
            if (HasloSQL != null && HasloSQL.Length > 0)
            {
                ustawienia.HasloSQL = SzyfrowanieStringow.Encrypt(ObslugaSecureString.SecureStringToString(HasloSQL), "ENCRYPTION_KEY_PLACEHOLDER");
            }
            else
            {
                ustawienia.HasloSQL = ObslugaSQL.HasloSQL;
            }
            ustawienia.TypSQL = WybranyTypSQL.ToString();
            // The program password changes only when the entry is non-empty and equals its
            // repetition, so "abc" twice replaces it while "abc" with "abd" keeps the current one.
            if (HasloProgramu != null && PowtorzoneHasloProgramu != null && HasloProgramu.Length > 0 && ObslugaSecureString.IsEqualTo(HasloProgramu, PowtorzoneHasloProgramu))
            {
                ustawienia.HasloProgramu = SzyfrowanieStringow.Encrypt(ObslugaSecureString.SecureStringToString(HasloProgramu), "ENCRYPTION_KEY_PLACEHOLDER");
            }
            else
            {
                ustawienia.HasloProgramu = ObslugaOkien.HasloProgramu;
            }
            ustawienia.EmailAutomatu = EmailAutomatu;
            ustawienia.SMTPAutomatu = SMTPAutomatu;
            if (HasloMaila != null && HasloMaila.Length > 0)
            {
                ustawienia.HasloMaila = SzyfrowanieStringow.Encrypt(ObslugaSecureString.SecureStringToString(HasloMaila), "ENCRYPTION_KEY_PLACEHOLDER");
            }
            else
            {
                ustawienia.HasloMaila = KonfiguracjaKomunikacji.HasloMaila;
            }
            ustawienia.EmailKopii = EmailKopii;
            ustawienia.NaglowekMaila = NaglowekMaila;
            ustawienia.StopkaMaila = StopkaMaila;


            // Save persists the values to the user settings file; until then they exist only in
            // memory.
            ustawienia.Save();
        }
        /// <summary>
        /// Wczytuje aktualne ustawienia z pliku.
        /// </summary>
        private void WczytanieAktualnychWartosci()
        {
            // Copies what was just saved into the static holders the rest of the program reads, so
            // the new values take effect without a restart.
            ObslugaSQL.Serwer = ustawienia.Serwer;
            ObslugaSQL.Baza = ustawienia.Baza;
            ObslugaSQL.Login = ustawienia.Login;
            ObslugaSQL.HasloSQL = ustawienia.HasloSQL;
            TypSQL wybranyTyp;
            // Same TryParse fallback to the default TypSQL value as in the constructor.
            Enum.TryParse(ustawienia.TypSQL, out wybranyTyp);
            ObslugaSQL.WybranyTyp = wybranyTyp;
            KonfiguracjaKomunikacji.EmailAutomatu = ustawienia.EmailAutomatu;
            KonfiguracjaKomunikacji.EmailKopii = ustawienia.EmailKopii;
            KonfiguracjaKomunikacji.SMTPAutomatu = ustawienia.SMTPAutomatu;
            KonfiguracjaKomunikacji.NaglowekMaila = ustawienia.NaglowekMaila;
            KonfiguracjaKomunikacji.StopkaMaila = ustawienia.StopkaMaila;
            KonfiguracjaKomunikacji.HasloMaila = ustawienia.HasloMaila;
            ObslugaOkien.HasloProgramu = ustawienia.HasloProgramu;
        }


        /// <summary>
        /// Zamyka okno ustawień.
        /// </summary>
        private void ZamknijOkno()
        {
            // Closes the first window bound to any ModelWidokuUstawienia, not necessarily this
            // instance.
            foreach (Window window in Application.Current.Windows)
            {
                if (window.DataContext is ModelWidokuUstawienia)
                {
                    window.Close();
                    break;
                }
            }
        }

        /// <summary>
        /// Sprawdza zgodność hasła i hasła powtórzonego. Jeżeli hasła są zgodne to, można nacisnąc ok.
        /// </summary>
        private void SprawdzenieZgodnosciHasel()
        {
            // Both fields empty counts as agreement, so Apply works when the program password is
            // not being changed; one filled and one empty, for example "abc" and null, gives
            // false.
            if ((HasloProgramu == null || HasloProgramu.Length < 1) && (PowtorzoneHasloProgramu == null || PowtorzoneHasloProgramu.Length < 1))
            {
                ZgodneHasla = true;
            }
            else
            {
                if (HasloProgramu != null && PowtorzoneHasloProgramu != null &&  ObslugaSecureString.IsEqualTo(HasloProgramu, PowtorzoneHasloProgramu))
                {
                    ZgodneHasla = true;
                }
                else
                {
                    ZgodneHasla = false;
                }
            }
            // Announces the new state for bindings on ZgodneHasla.
            OnPropertyChanged(new string[] { "ZgodneHasla" });
        }
        /// <summary>
        /// Tekst jako wartość atrybutu XML: znaki specjalne i znaki nowej linii zamienione na encje.
        /// </summary>
        private static string WartoscXml(string tekst)
        {
            // Escapes &, <, >, quotes and apostrophes, then turns CR and LF into character
            // references so line breaks survive in the attribute; "A & B\r\n" becomes "A &amp;
            // B&#xD;&#xA;", and a null input gives null through the ?. chain.
            return SecurityElement.Escape(tekst)?.Replace("\r", "&#xD;").Replace("\n", "&#xA;");
        }
        private void GenerujPlikKonfiguracyjnyKonsoli()
        {
            // The file is emptied first and then reopened in append mode, so each run writes it
            // from scratch; the relative path resolves against the current working directory.
            File.WriteAllText("KonfiguracjaKonsoli.config", string.Empty);
            using (StreamWriter sw = new StreamWriter("KonfiguracjaKonsoli.config", true))
            {
                // Writes an appSettings document with one add element per setting, taking every
                // value from the saved settings rather than the window.
                sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n" +
        "  <configuration>\r\n" +
        "  " +
        "  <appSettings> \r\n");

                string stringDoZapisu = WartoscXml(ustawienia.EmailAutomatu);
                sw.Write("\t\t\t\t" +
                    "<add key=\"EmailAutomatu\" value=\"" + stringDoZapisu + "\"/>\r\n");
                stringDoZapisu = WartoscXml(ustawienia.EmailKopii);
                sw.Write("\t\t\t\t" +
                    "<add key=\"EmailKopii\" value=\"" + stringDoZapisu + "\"/>\r\n");
                // The mail password is written in its stored encrypted form.
                stringDoZapisu = ustawienia.HasloMaila;
                sw.Write("\t\t\t\t" +
                    "<add key=\"HasloMaila\" value=\"" + stringDoZapisu + "\"/>\r\n");
                stringDoZapisu = WartoscXml(ustawienia.NaglowekMaila);
                sw.Write("\t\t\t\t" +
                    "<add key=\"NaglowekMaila\" value=\"" + stringDoZapisu + "\"/>\r\n");
                stringDoZapisu = WartoscXml(ustawienia.StopkaMaila);
                sw.Write("\t\t\t\t" +
                    "<add key=\"StopkaMaila\" value=\"" + stringDoZapisu + "\"/>\r\n");
                stringDoZapisu = WartoscXml(ustawienia.SMTPAutomatu);
                sw.Write("\t\t\t\t" +
                    "<add key=\"SMTPAutomatu\" value=\"" + stringDoZapisu + "\"/>\r\n");
                stringDoZapisu = WartoscXml(ustawienia.Serwer);
                sw.Write("\t\t\t\t" +
                    "<add key=\"Serwer\" value=\"" + stringDoZapisu + "\"/>\r\n");
                stringDoZapisu = WartoscXml(ustawienia.Baza);
                sw.Write("\t\t\t\t" +
                    "<add key=\"Baza\" value=\"" + stringDoZapisu + "\"/>\r\n");
                stringDoZapisu = WartoscXml(ustawienia.Login);
                sw.Write("\t\t\t\t" +
                    "<add key=\"Login\" value=\"" + stringDoZapisu + "\"/>\r\n");
                // The SQL password is likewise written encrypted, as stored.
                stringDoZapisu = ustawienia.HasloSQL;
                sw.Write("\t\t\t\t" +
                    "<add key=\"HasloSQL\" value=\"" + stringDoZapisu + "\"/>\r\n");
                // The enum name saved by ZapisanieUstawien.
                stringDoZapisu = ustawienia.TypSQL;
                sw.Write("\t\t\t\t" +
                    "<add key=\"TypSQL\" value=\"" + stringDoZapisu + "\"/>\r\n");
                // Closes appSettings and configuration; leaving the using block flushes and closes
                // the file.
                sw.Write("\r\n" +
        "    </appSettings>\r\n" +
        "  </configuration >");
            }
        }
        #endregion Metody
    }
}
