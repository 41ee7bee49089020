/*
 * Employee window; it only makes its view model the data context after the markup loads.
 */
using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class PracownikWindow : Window
    {
        public PracownikWindow()
        {
            InitializeComponent();
            DataContext = new ModelWidokuPracownika();
        }
    }
}
