/*
 * Password prompt with its view model as data context; each change in the box is stored in
 * ObslugaOkien.WprowadzaneHaslo, since a PasswordBox offers its content only as SecurePassword.
 */
using System.Windows;
using System.Windows.Controls;
using Magazyn.Model;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class HasloWindow : Window
    {
        public HasloWindow()
        {
            InitializeComponent();
            DataContext = new ModelWidokuHasla();
        }

        private void Haslo_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ObslugaOkien.WprowadzaneHaslo = ((PasswordBox)sender).SecurePassword;
        }
    }
}
