/*
 * Manages the employee list. It loads all employees with their work status, offers a fixed pair of
 * status labels, and adds a new employee or updates the selected one. Adding and modifying are
 * enabled by CanExecute tests on the selected employee's names and, for modifying, its Id. After
 * each write the list is cleared and reloaded from the database, so the view then shows the stored
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Data;
using Magazyn.Model;

namespace Magazyn.ModelWidoku
{
    class ModelWidokuPracownika : AktywneOkna
    {
        public ObservableCollection<Pracownik> Pracownicy { get; set; }
        public ObservableCollection<string> StatusPracownika { get; set; }
        private Pracownik _wybranyPracownik;
        /// <summary>
        /// Raises its notification, so a replacement made inside a CanExecute test also reaches the
        /// view.
        /// </summary>
        public Pracownik WybranyPracownik
        {
            get { return _wybranyPracownik; }
            set
            {
                _wybranyPracownik = value;
                OnPropertyChanged("WybranyPracownik");
            }
        }
        public ModelWidokuPracownika()
        {
            Pracownicy = new ObservableCollection<Pracownik>();
            StatusPracownika = new  ObservableCollection<string>();
            WczytanieStatusowPracownika();
            WczytaniePracownikow();

        }
        ICommand _dodajKlik;
        public ICommand DodajKlik
        {
            get
            {
                if (_dodajKlik == null)
                {
                    _dodajKlik = new RelayCommand(argument => {
                        DodaniePracownika();
                    }, argument => 
                    {
                        // A null selection is replaced by a new employee, which goes through the
                        // setter. Adding is then enabled only when both Imie and Nazwisko are
                        // non-empty; Status is not checked.
                        if (WybranyPracownik == null) { WybranyPracownik = new Pracownik(); }
                        {
                            if (WybranyPracownik != null &&
                                WybranyPracownik.Imie != null && WybranyPracownik.Imie.Length > 0 &&
                                WybranyPracownik.Nazwisko != null && WybranyPracownik.Nazwisko.Length > 0)
                            { return true; }
                        }
                        return false;
                    }
                    );
                }
                return _dodajKlik;
            }
        }
        ICommand _modyfikujKlik;
        public ICommand ModyfikujKlik
        {
            get
            {
                if (_modyfikujKlik == null)
                {
                    _modyfikujKlik = new RelayCommand(argument => {
                        ModyfikowaniePracownika();
                    }, argument =>
                    {
                        // As Add: an empty selection is replaced with a new employee, and both
                        // names must be non-empty; only a loaded employee (Id above 0) is updated.
                        if (WybranyPracownik == null) { WybranyPracownik = new Pracownik(); }
                        {
                            if (WybranyPracownik != null && WybranyPracownik.Id > 0 &&
                                WybranyPracownik.Imie != null && WybranyPracownik.Imie.Length > 0 &&
                                WybranyPracownik.Nazwisko != null && WybranyPracownik.Nazwisko.Length > 0)
                            { return true; }
                        }
                        return false;
                    }
                    );
                }
                return _modyfikujKlik;
            }
        }

        private void WczytaniePracownikow()
        {
            // Cleared first, so a reload after a write replaces the entries instead of adding them
            // twice.
            Pracownicy.Clear();
            string SQL = "select id, imie, nazwisko, status from pracownicy;";
            DataTable pobranaTabela = new DataTable();
            List<Parametr> tylkoWybraneRekordy = new List<Parametr>();
            ObslugaSQL.OdczytajSQL(SQL, pobranaTabela, tylkoWybraneRekordy);

            foreach (DataRow row in pobranaTabela.Rows)
            {
                Pracownicy.Add(new Pracownik()
                {
                    Id = (int)row["id"],
                    Imie = (string)row["imie"],
                    Nazwisko = (string)row["nazwisko"],
                    Status = Convert.ToBoolean(row["status"])
                });
            }
        }

        private void DodaniePracownika()
        {
            // kwerenda SQL z parametrami:
            string SQL = "insert into pracownicy (imie, nazwisko, status) values (@imie, @nazwisko, @status);";
            // A bool's ToString gives "True" or "False", and that is the status value sent. The
            // new row's Id reaches the list only through the reload that follows.
            List<Parametr> ObiektyParametrow = new List<Parametr>();
            ObiektyParametrow.Add(new Parametr("@imie", WybranyPracownik.Imie));
            ObiektyParametrow.Add(new Parametr("@nazwisko", WybranyPracownik.Nazwisko));
            ObiektyParametrow.Add(new Parametr("@status", WybranyPracownik.Status.ToString()));
            ObslugaSQL.PrzeslijDoSQL(SQL, ObiektyParametrow);
            WczytaniePracownikow();
        }
        private void ModyfikowaniePracownika()
        {
            // kwerenda SQL z parametrami:
            string SQL = "update pracownicy set imie=@imie, nazwisko=@nazwisko, status=@status where id=@id ;";
            List<Parametr> ObiektyParametrow = new List<Parametr>();
            ObiektyParametrow.Add(new Parametr("@imie", WybranyPracownik.Imie));
            ObiektyParametrow.Add(new Parametr("@nazwisko", WybranyPracownik.Nazwisko));
            ObiektyParametrow.Add(new Parametr("@status", WybranyPracownik.Status.ToString()));
            // The id parameter picks the row; the other three overwrite all of its editable fields
            // with the current values.
            ObiektyParametrow.Add(new Parametr("@id", WybranyPracownik.Id.ToString()));

            ObslugaSQL.PrzeslijDoSQL(SQL, ObiektyParametrow);
            WczytaniePracownikow();
        }
        private void WczytanieStatusowPracownika()
        {
            // A fixed pair of labels, not read from the database: "Nie pracuje" comes first at
            // index 0 and "Pracuje" at index 1.
            StatusPracownika.Add("Nie pracuje");
            StatusPracownika.Add("Pracuje");
        }
    }
}
