/*
 * Product group window; it only makes its view model the data context once the markup loads.
 */
using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class DodajGrupeProduktowWindow : Window
    {
        public DodajGrupeProduktowWindow()
        {
            InitializeComponent();
            DataContext = new ModelWidokuDodajGrupeProduktow();
        }
    }
}
