/*
 * Settings window; its view model is made with the window and kept in a field so the password
 * handler can reach it.
 */
using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class UstawieniaWindow : Window
    {
        private readonly ModelWidokuUstawienia model = new ModelWidokuUstawienia();

        public UstawieniaWindow()
        {
            InitializeComponent();
            DataContext = model;
        }

        /// <summary>
        /// A PasswordBox can't be bound: each hands its SecureString to the view model.
        /// </summary>
        private void Haslo_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // A change in any box copies all four, so one handler can serve every box and the
            // model always holds the current SecureString of each.
            model.HasloSQL = HasloSQL.SecurePassword;
            model.HasloMaila = HasloMaila.SecurePassword;
            model.HasloProgramu = HasloProgramu.SecurePassword;
            model.PowtorzoneHasloProgramu = PowtorzoneHasloProgramu.SecurePassword;
        }
    }
}
