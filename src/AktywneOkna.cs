using System.ComponentModel;

namespace Magazyn.ModelWidoku
{
    /// <summary>
    /// Base of the view models: tells the bound windows which properties have changed.
    /// </summary>
    public class AktywneOkna : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string nazwaWlasciwosci)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nazwaWlasciwosci));
        }

        protected void OnPropertyChanged(string[] nazwyWlasciwosci)
        {
            foreach (string nazwa in nazwyWlasciwosci)
            {
                OnPropertyChanged(nazwa);
            }
        }
    }
}
