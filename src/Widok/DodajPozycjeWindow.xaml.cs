/*
 * Item adding window; it only makes its view model the data context after the markup loads.
 */
using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class DodajPozycjeWindow : Window
    {
        public DodajPozycjeWindow()
        {
            InitializeComponent();
            DataContext = new ModelWidokuDodajPozycje();
        }
    }
}
