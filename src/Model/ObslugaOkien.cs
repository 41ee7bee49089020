using System;
using System.Linq;
using System.Security;
using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Model
{
    /// <summary>
    /// The program password and the opening of the program's windows.
    /// </summary>
    public static class ObslugaOkien
    {
        /// <summary>
        /// Encrypted, as stored in the settings; empty when the program has no password.
        /// </summary>
        public static string HasloProgramu { get; set; }
        public static SecureString WprowadzaneHaslo { get; set; }
        public static bool PoprawneHaslo { get; set; }

        /// <summary>
        /// Opens a window of the given type, owned by the window of the calling view model, or
        /// brings forward the one already open.
        /// </summary>
        public static void OtwieranieOkna(Type typOkna, AktywneOkna wywolujacy)
        {
            Window otwarte = Application.Current.Windows.OfType<Window>().FirstOrDefault(okno => okno.GetType() == typOkna);
            if (otwarte != null)
            {
                otwarte.Activate();
                return;
            }
            Window nowe = (Window)Activator.CreateInstance(typOkna);
            nowe.Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(okno => okno.DataContext == wywolujacy);
            nowe.Show();
        }
    }
}
