/*
 * Issue and receive window; it only makes its view model the data context after the markup loads.
 */
using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class WydajPrzyjmijWindow : Window
    {
        public WydajPrzyjmijWindow()
        {
            InitializeComponent();
            DataContext = new ModelWidokuWydajPrzyjmij();
        }
    }
}
