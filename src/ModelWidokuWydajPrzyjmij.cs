/*
 * Every change of Szukajka reloads the item list from the database. Wydaj and Przyjmij add a
 * negative or positive Ilosc to the selected item's stock with one UPDATE, reload the list and
 * select the same item again so its new Stan shows. The constructor sets Szukajka to an empty
 * text, which loads all items.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Magazyn.Model;

namespace Magazyn.ModelWidoku
{
    /// <summary>
    /// View model for issuing stock from the selected item and receiving it, filtered by a search
    /// text.
    /// </summary>
    class ModelWidokuWydajPrzyjmij : AktywneOkna
    {
        #region Wlasciwosci
        public ObservableCollection<PozycjaMagazynowa> PozycjeMagazynowe { get; set; }
        public PozycjaMagazynowa WybranaPozycja { get; set; }
        /// <summary>
        /// Raises no change event; the command rules read it whenever WPF requeries.
        /// </summary>
        public int Ilosc { get; set; }

        private string _szukajka;
        public string Szukajka
        {
            get { return _szukajka; }
            set
            {
                _szukajka = value;
                // Each set runs a new query, even when the text is unchanged.
                WczytaniePozycji();
            }
        }
        #endregion

        public ModelWidokuWydajPrzyjmij()
        {
            Szukajka = "";
        }

        #region Komendy
        ICommand _wydaj;
        public ICommand Wydaj
        {
            get
            {
                if (_wydaj == null)
                {
                    _wydaj = new RelayCommand(argument =>
                    {
                        // E.g. Ilosc 3 on an item with Stan 10 sends zmiana -3, and the database
                        // stores 7.
                        ZmianaStanu(-Ilosc);
                    }, argument =>
                    {
                        // No more can be issued than is in stock.
                        return WybranaPozycja != null && Ilosc > 0 && Ilosc <= WybranaPozycja.Stan;
                    });
                }
                return _wydaj;
            }
        }
        ICommand _przyjmij;
        public ICommand Przyjmij
        {
            get
            {
                if (_przyjmij == null)
                {
                    _przyjmij = new RelayCommand(argument =>
                    {
                        ZmianaStanu(Ilosc);
                    }, argument =>
                    {
                        return WybranaPozycja != null && Ilosc > 0;
                    });
                }
                return _przyjmij;
            }
        }
        #endregion

        #region Metody
        private void ZmianaStanu(int zmiana)
        {
            // The database adds the change to its own current value, not to the Stan held here, so
            // a change made since the list was read is kept.
            string SQL = "update pozycje_magazynowe set stan = stan + @zmiana where id = @id;";
            List<Parametr> ObiektyParametrow = new List<Parametr>();
            ObiektyParametrow.Add(new Parametr("zmiana", zmiana.ToString()));
            ObiektyParametrow.Add(new Parametr("id", WybranaPozycja.Id.ToString()));
            ObslugaSQL.PrzeslijDoSQL(SQL, ObiektyParametrow);
            // Taken before the reload, which replaces every item object with a new one.
            int id = WybranaPozycja.Id;
            WczytaniePozycji();
            // The same item stays selected, with its new stock.
            WybranaPozycja = PozycjeMagazynowe.FirstOrDefault(p => p.Id == id);
            // WybranaPozycja has no notifying setter, so its change is raised here by hand.
            OnPropertyChanged("WybranaPozycja");
        }

        private void WczytaniePozycji()
        {
            // Replaces the collection instead of refilling it, so the event below is what makes
            // the view show the new list.
            PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
            OnPropertyChanged("PozycjeMagazynowe");
        }
        #endregion
    }
}
