/*
 * Lets the user edit the copy email address and the mail header and footer stored in the
 * application Settings, send a test order message to that copy address, and close the window. The
 * constructor copies the stored values into bindable properties. Zastosuj writes them back and
 * saves them, while Anuluj only closes, so edits are kept only through Zastosuj. Both commands
 * close the window through ZamknijOkno.
 */
using System.Security;
using System.Windows;
using System.Windows.Input;
using Magazyn.Model;
using Magazyn.Properties;

namespace Magazyn.ModelWidoku
{
    class ModelWidokuAutomatyczneZamowienia : AktywneOkna
    {
        /// <summary>
        /// Created together with the view model; the constructor reads from this object and
        /// Zastosuj writes and saves through the same one.
        /// </summary>
        Settings ustawienia = new Settings();
        public string EmailKopii { get; set; }
        public string Header { get; set; }
        public string Footer { get; set; }
        public SecureString Haslo { get; set; }

        public ModelWidokuAutomatyczneZamowienia()
        {
            UstawieniaAPP.Czytaj();
            EmailKopii = ustawienia.EmailKopii;
            Header = ustawienia.NaglowekMaila;
            Footer = ustawienia.StopkaMaila;
        }
        ICommand _zastosuj;
        public ICommand Zastosuj
        {
            get
            {
                if (_zastosuj == null)
                {
                    _zastosuj = new RelayCommand(argument =>
                    {
                        ustawienia.EmailKopii = EmailKopii;
                        ustawienia.StopkaMaila = Footer;
                        ustawienia.NaglowekMaila = Header;
                        // Save stores the three copied values, and the window closes only after
                        // the save call returns.
                        ustawienia.Save();
                        ZamknijOkno();
                    }, argument =>
                    { return true; }
                    );
                }
                return _zastosuj;
            }
        }
        ICommand _anuluj;
        public ICommand Anuluj
        {
            get
            {
                if (_anuluj == null)
                {
                    _anuluj = new RelayCommand(argument =>
                    {
                        ZamknijOkno();
                    }, argument => { return true; }
                    );
                }
                return _anuluj;
            }
        }

        ICommand _wiadomoscTestowa;
        public ICommand WiadomoscTestowa
        {
            get
            {
                if (_wiadomoscTestowa == null)
                {
                    _wiadomoscTestowa = new RelayCommand(argument =>
                    {
                        string tresc = "opis narzędzia numer_katalogowy  szt. ilość\r\n";
                        // Sends to the current EmailKopii text even if Zastosuj has not saved it
                        // yet; a false result shows whatever
                        // KonfiguracjaKomunikacji.ExceptionWiadomosc holds.
                        if (KonfiguracjaKomunikacji.WyslijZamowienie(EmailKopii, "Automatyczna wiadomość testowa", tresc)){
                            MessageBox.Show("Wiadomość została wysłana.");
                        }
                        else { MessageBox.Show("Błąd wysyłania wiadomości \r\n"+KonfiguracjaKomunikacji.ExceptionWiadomosc); }
                        
                    }, argument =>
                    { return true; }
                    );
                }
                return _wiadomoscTestowa;
            }
        }
        /// <summary>
        /// Closes the first window in Application.Current.Windows whose DataContext is any
        /// ModelWidokuAutomatyczneZamowienia, not necessarily this instance; break stops after one
        /// window is closed.
        /// </summary>
        private void ZamknijOkno()
        {
            foreach (Window item in Application.Current.Windows)
            {
                if (item.DataContext is ModelWidokuAutomatyczneZamowienia)
                {
                    item.Close();
                    break;
                }
            }
        }
    }
}
