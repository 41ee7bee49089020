/*
 * Backs the program password prompt: its OK command compares the typed password held in
 * ObslugaOkien.WprowadzaneHaslo with the decrypted stored password ObslugaOkien.HasloProgramu. On
 * a match it sets the shared flag ObslugaOkien.PoprawneHaslo and closes each window whose
 * DataContext is this instance, while a mismatch shows a message box and leaves the prompt open.
 */
using Magazyn.Model;
using System.ComponentModel;
using System.Net.Sockets;
using System.Security;
using System.Windows;
using System.Windows.Input;

namespace Magazyn.ModelWidoku
{
    public class ModelWidokuHasla
    {
        public ModelWidokuHasla()
        {
            // Loads application settings only when ObslugaSQL.Serwer is still null, that is, not
            // read yet.
            if (ObslugaSQL.Serwer == null)
            {
                UstawieniaAPP.Czytaj();
            }





        }



        #region Komendy
        private ICommand oKButtonCommand;
        public ICommand OKButtonCommand
        {
            get
            {
                if (oKButtonCommand == null)
                {
                    oKButtonCommand = new RelayCommand(argument =>
                    {
                        SprawdzHasloProgramu();
                    },
                    argument => { return true; });
                }

                return oKButtonCommand;
            }
        }
        #endregion

        #region Metody
        private bool SprawdzHasloProgramu()
        {

            // With no stored password or an empty entry the method returns false without any
            // message.
            if (ObslugaOkien.HasloProgramu != null && ObslugaOkien.WprowadzaneHaslo != null && ObslugaOkien.WprowadzaneHaslo.Length > 0)
            {
                // HasloProgramu is stored encrypted and is decrypted here before the SecureString
                // comparison.
                if (ObslugaSecureString.IsEqualTo(SzyfrowanieStringow.Decrypt(ObslugaOkien.HasloProgramu, "ENCRYPTION_KEY_PLACEHOLDER"), ObslugaOkien.WprowadzaneHaslo))
                {
                    ObslugaOkien.PoprawneHaslo = true;
                    foreach (Window window in Application.Current.Windows)
                    {
                        if (window.DataContext == this)
                        {
                            window.Close();
                        }
                    }
                    return true;
                }
                else
                {
                    MessageBox.Show("Niepoprawne haslo");
                }
            }
            return false;
        }
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }
        #endregion
    }
}
