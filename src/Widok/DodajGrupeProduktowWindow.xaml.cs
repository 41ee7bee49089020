using System.Windows;

namespace Magazyn.Widok
{
    public partial class DodajGrupeProduktowWindow : Window
    {
        public DodajGrupeProduktowWindow()
        {
            InitializeComponent();
        }
    }
}
