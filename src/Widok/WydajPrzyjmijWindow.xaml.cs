using System.Windows;

namespace Magazyn.Widok
{
    public partial class WydajPrzyjmijWindow : Window
    {
        public WydajPrzyjmijWindow()
        {
            InitializeComponent();
        }
    }
}
