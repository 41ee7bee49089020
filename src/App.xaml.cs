using System.Windows;
using Magazyn.Model;
using Magazyn.Widok;

namespace Magazyn
{
    /// <summary>
    /// Starts the program: reads the settings, asks for the program password when one is set,
    /// then opens the main window, whose view model ends the program when it closes.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            UstawieniaAPP.Czytaj();
            if (!string.IsNullOrEmpty(ObslugaOkien.HasloProgramu))
            {
                new HasloWindow().ShowDialog();
                if (!ObslugaOkien.PoprawneHaslo)
                {
                    Shutdown();
                    return;
                }
            }
            new MainWindow().Show();
        }
    }
}
