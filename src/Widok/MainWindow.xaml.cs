using System.Windows;
using Magazyn.ModelWidoku;

namespace Magazyn.Widok
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // The view model hooks the closing of Application.Current.MainWindow, so this window
            // must be it before the view model is made.
            Application.Current.MainWindow = this;
            InitializeComponent();
            DataContext = new ModelWidokuMainWindow();
        }
    }
}
