/*
 * Automatic orders window; it only makes its view model the data context once the markup loads.
 */
using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class AutomatyczneZamowieniaWindow : Window
    {
        public AutomatyczneZamowieniaWindow()
        {
            InitializeComponent();
            DataContext = new ModelWidokuAutomatyczneZamowienia();
        }
    }
}
