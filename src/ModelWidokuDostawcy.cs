/*
 * Edits suppliers: it loads all supplier rows into a list, shows the selected supplier in editable
 * fields, and inserts or updates it. The order schedule is split across several properties: a
 * frequency, a weekday for non-monthly schedules, and a before/after flag plus a day for monthly
 * ones. Selecting a supplier parses its stored DzienZamowienia text into those properties, and
 * przypisanieParametrow joins them back into the same text when saving. The frequency also drives
 * WidocznoscWyboruDaty and its opposite, which switch between the month and weekday pickers. Each
 * write reloads the whole list from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Input;
using Magazyn.Model;
using System.Windows;

namespace Magazyn.ModelWidoku
{
    public class ModelWidokuDostawcy : AktywneOkna
    {
        /// <summary>
        /// Filled only by WczytanieDostawcow, which clears and refills it after every insert or
        /// update.
        /// </summary>
        public ObservableCollection<Dostawca> dostawcy { get; set; }
        /// <summary>
        /// Day choices for monthly schedules, filled once by UzupelnijDniMiesiaca.
        /// </summary>
        public ObservableCollection<string> DniMiesiaca { get; set; }

        private Dostawca _wybranyDostawca;
        public Dostawca WybranyDostawca
        {
            get { return _wybranyDostawca; }
            set
            {
                _wybranyDostawca = value;
                // Schedule fields are loaded only for a supplier with automatic ordering and a
                // non-null DzienZamowienia; otherwise the previous day, flag and frequency stay in
                // the pickers. Setting WybranaCzestotliwosc updates the visibility first, and its
                // write-back to the supplier is skipped because the two values already match.
                if (WybranyDostawca != null && 
                    WybranyDostawca.ZamawiacAutomatycznie && 
                    WybranyDostawca.DzienZamowienia !=null)
                {
                    if (WybranyDostawca.CzestotliwoscZamawiania != WybranaCzestotliwosc)
                    {
                        WybranaCzestotliwosc = WybranyDostawca.CzestotliwoscZamawiania; //metoda zmieniajaca widocznosc kontrolek wyboru daty zamowienia
                    }
                    
                    if (WybranyDostawca.CzestotliwoscZamawiania == Czestotliwosc.miesiac)
                    {
                        WidocznoscWyboruDaty = Visibility.Visible;
                        // A monthly day has the form "Przed 5" or "Po ostatni"; a value with no
                        // space, such as the "-" placeholder, keeps the previous day.
                        string[] data = WybranyDostawca.DzienZamowienia.Split(' ');
                        // For example, "Przed 5" sets the flag to true and the day to "5", while
                        // "Po ostatni" sets it to false and the day to "ostatni". Any first word
                        // other than "Przed" counts as after.
                        if (data[0] == "Przed") { ZamowicPrzedDniemMiesiaca = true; }
                        else {   ZamowicPrzedDniemMiesiaca = false;    }
                        if (data.Length > 1) { WybranyDzienMiesiaca = data[1]; }
                    }
                    else
                    {
                        WidocznoscWyboruDaty = Visibility.Hidden;
                        // Parsing ignores case; text that is not a DzienTygodnia name, such as
                        // the "-" placeholder, keeps the previous day.
                        DzienTygodnia dzien;
                        if (Enum.TryParse(WybranyDostawca.DzienZamowienia, true, out dzien)) { WybranyDzienTygodnia = dzien; }
                    }
                }
                // The day and flag setters raise no notifications of their own, so all the
                // dependent properties are announced here once parsing is done.
                OnPropertyChanged("WybranyDostawca");
                OnPropertyChanged("ZamowicPrzedDniemMiesiaca");
                OnPropertyChanged("WybranyDzienMiesiaca");
                OnPropertyChanged("WybranyDzienTygodnia");
                OnPropertyChanged("OdwrotnaWidocznoscWyboruDaty");
                OnPropertyChanged("WidocznoscWyboruDaty");
            }
        }

        private string _wybranyDzienMiesiaca;
        public string WybranyDzienMiesiaca
        {
            get { return _wybranyDzienMiesiaca; }
            set
            {
                _wybranyDzienMiesiaca = value;
            }
        }

        private bool _zamowicPrzedDniemMiesiaca;
        public bool ZamowicPrzedDniemMiesiaca
        {
            get { return _zamowicPrzedDniemMiesiaca; }
            set
            {
                _zamowicPrzedDniemMiesiaca = value;
            }
        }

        private DzienTygodnia _wybranyDzienTygodnia;
        public DzienTygodnia WybranyDzienTygodnia
        {
            get { return _wybranyDzienTygodnia; }
            set
            {
               _wybranyDzienTygodnia = value;
            }
        }
        private Visibility _widocznoscWyboruDaty;
        /// <summary>
        /// Keeps OdwrotnaWidocznoscWyboruDaty as the opposite value: Visible gives Hidden, and
        /// Hidden or Collapsed gives Visible. No notification is raised here; the WybranyDostawca
        /// and WybranaCzestotliwosc setters raise both.
        /// </summary>
        public Visibility WidocznoscWyboruDaty
        {
            get { return _widocznoscWyboruDaty; }
            set
            {
                _widocznoscWyboruDaty = value;
                if (WidocznoscWyboruDaty == Visibility.Visible)
                {
                    OdwrotnaWidocznoscWyboruDaty = Visibility.Hidden;
                }
                else
                {
                    OdwrotnaWidocznoscWyboruDaty = Visibility.Visible;

                }
            }
        }
        private Visibility _odwrotnaWidocznoscWyboruDaty;
        public Visibility OdwrotnaWidocznoscWyboruDaty
        {
            get { return _odwrotnaWidocznoscWyboruDaty; }
            set
            {
                _odwrotnaWidocznoscWyboruDaty = value; 
            }
        }
        private Czestotliwosc _wybranaCzestotliwosc;
        /// <summary>
        /// Shows the month picker only for Czestotliwosc.miesiac and copies the value onto
        /// WybranyDostawca, so a frequency chosen in the view is saved with the supplier.
        /// WybranyDostawca must not be null when this runs.
        /// </summary>
        public Czestotliwosc WybranaCzestotliwosc
        {
            get { return _wybranaCzestotliwosc; }
            set
            {
                _wybranaCzestotliwosc = value;
                if (WybranaCzestotliwosc == Czestotliwosc.miesiac)
                {
                    WidocznoscWyboruDaty = Visibility.Visible;
                }
                else 
                {
                    WidocznoscWyboruDaty = Visibility.Hidden;
                }
                if (WybranyDostawca.CzestotliwoscZamawiania != WybranaCzestotliwosc)
                {
                    WybranyDostawca.CzestotliwoscZamawiania = WybranaCzestotliwosc;
                }

                OnPropertyChanged("OdwrotnaWidocznoscWyboruDaty");
                OnPropertyChanged("WidocznoscWyboruDaty");
                OnPropertyChanged("WybranaCzestotliwosc");
            }
        }
        /// <summary>
        /// The selected supplier starts as a new, empty one, so setters that read it, such as
        /// WybranaCzestotliwosc, have an object to work on. The weekday, month day and visible
        /// month picker are starting defaults, later overwritten when a supplier with a schedule is
        /// selected.
        /// </summary>
        public ModelWidokuDostawcy()
        {
            dostawcy = new ObservableCollection<Dostawca>();
            DniMiesiaca = new ObservableCollection<string>();
            UzupelnijDniMiesiaca();
            WybranyDostawca = new Dostawca();
            WybranyDzienTygodnia = DzienTygodnia.Poniedziałek;
            WybranyDzienMiesiaca = "1";
            WidocznoscWyboruDaty = Visibility.Visible;
            WczytanieDostawcow();
        }
        ICommand _dodaj;
        public ICommand Dodaj
        {
            get
            {
                if (_dodaj == null)
                {
                    _dodaj = new RelayCommand(argument =>
                    {
                        dodanieDostawcy();
                    }, argument =>
                    {
                        // A null selection is replaced by a new supplier, which runs the
                        // WybranyDostawca setter. Adding is then enabled only when Nazwa is
                        // non-empty.
                        if (WybranyDostawca == null) { WybranyDostawca = new Dostawca(); }
                        {
                            if (WybranyDostawca != null && WybranyDostawca.Nazwa != null && WybranyDostawca.Nazwa.Length > 0)
                            { return true; }
                        }
                        return false;
                    }
                    );
                }
                return _dodaj;
            }
        }
        ICommand _modyfikuj;
        public ICommand Modyfikuj
        {
            get
            {
                if (_modyfikuj == null)
                {
                    _modyfikuj = new RelayCommand(argument =>
                    {
                        modyfikowanieDostawcy();
                    }, argument =>
                    {
                        // Same null replacement and non-empty Nazwa test as Dodaj.
                        if (WybranyDostawca == null) { WybranyDostawca = new Dostawca(); }
                        {
                            if (WybranyDostawca != null && WybranyDostawca.Nazwa != null && WybranyDostawca.Nazwa.Length > 0)
                            { return true; }
                        }
                        return false;
                    }
                    );
                }
                return _modyfikuj;
            }
        }
       
        /// <summary>
        /// Adds "1" to "28" and then "ostatni", 29 entries in all. The monthly DzienZamowienia text
        /// stores one of these after "Przed " or "Po ".
        /// </summary>
        private void UzupelnijDniMiesiaca()
        {
            for (int i = 1; i < 29; i++)
            {
                DniMiesiaca.Add(i.ToString()); //wypelnia kombobox dni w miesiacu 
            }
            DniMiesiaca.Add("ostatni");
        }
        private void WczytanieDostawcow()
        {
            dostawcy.Clear();
            // Every column is read by name below, so the table must have all of them. nazwa,
            // skrocona_nazwa, tagi and email are cast straight to string and must not be NULL; the
            // other nullable columns are checked first.
            string SQL = "select * from dostawcy;";
            DataTable pobranaTabela = new DataTable();
            List<Parametr> tylkoWybraneRekordy = new List<Parametr>();
            ObslugaSQL.OdczytajSQL(SQL, pobranaTabela, tylkoWybraneRekordy);

            foreach (DataRow row in pobranaTabela.Rows)
            {
                dostawcy.Add(new Dostawca()
                {
                    Id = Convert.ToInt32(row["id"]),
                    Nazwa = (string)row["nazwa"],
                    SkroconaNazwa = (string)row["skrocona_nazwa"],
                    Tagi = (string)row["tagi"],
                    Email = (string)row["email"],
                });
                // A NULL dzien_zamowienia or adres becomes "-". The "-" day has no space and is no
                // weekday name, so selecting such a supplier keeps the previous day in the
                // pickers.
                if (row["dzien_zamowienia"] != DBNull.Value)
                {
                    dostawcy[dostawcy.Count-1].DzienZamowienia = (string)row["dzien_zamowienia"];
                }
                else
                {
                    dostawcy[dostawcy.Count - 1].DzienZamowienia = "-";
                }
                if (row["adres"] != DBNull.Value)
                {
                    dostawcy[dostawcy.Count - 1].Adres = (string)row["adres"];
                }
                else
                {
                    dostawcy[dostawcy.Count - 1].Adres = "-";
                }
                if (row["czestotliwosc"] != DBNull.Value)
                {
                    // The cast unboxes, so a non-NULL czestotliwosc must come back as the enum's
                    // underlying type; NULL becomes Czestotliwosc.brak.
                    dostawcy[dostawcy.Count - 1].CzestotliwoscZamawiania = (Czestotliwosc)(row["czestotliwosc"]);
                }
                else
                    {
                        dostawcy[dostawcy.Count - 1].CzestotliwoscZamawiania = Czestotliwosc.brak;
                    }
                
                // Reads the flag whether the column holds a bool or a number: NULL, "False" and
                // "0" give false, and any other value, such as 1 or True, gives true.
                if (row["zamawiac_automatycznie"] == DBNull.Value || row["zamawiac_automatycznie"].ToString() == "False" || row["zamawiac_automatycznie"].ToString() == "0")
                {
                    dostawcy[dostawcy.Count - 1].ZamawiacAutomatycznie = false;
                }
                else
                {
                    dostawcy[dostawcy.Count - 1].ZamawiacAutomatycznie = true;
                }
            }
        }

        /// <summary>
        /// Reloading after the insert brings the new row, with its database Id, into the list.
        /// </summary>
        private void dodanieDostawcy()
        {
            // kwerenda SQL z parametrami:
            string SQL = "insert into dostawcy (nazwa, skrocona_nazwa, adres, tagi, email, zamawiac_automatycznie, czestotliwosc, dzien_zamowienia) values( @nazwa ,@skroconaNazwa ,@adres, @tagi,@email,@zamawiacAutomatycznie,@czestotliwosc,@dzienZamowienia); ";
            List<Parametr> ObiektyParametrow = przypisanieParametrow();
            ObslugaSQL.PrzeslijDoSQL(SQL, ObiektyParametrow);
            WczytanieDostawcow();
        }

        /// <summary>
        /// Builds the parameters shared by insert and update. Nazwa must be non-null, which the
        /// commands' CanExecute checks ensure. Empty optional fields get fixed placeholders: adres
        /// " ", tagi "#" and email " ".
        /// </summary>
        private List<Parametr> przypisanieParametrow()
        {
            List<Parametr> ObiektyParametrow = new List<Parametr>();

            ObiektyParametrow.Add(new Parametr("nazwa", WybranyDostawca.Nazwa));

            if (WybranyDostawca.SkroconaNazwa != null && WybranyDostawca.SkroconaNazwa.Length > 0)
                ObiektyParametrow.Add(new Parametr("skroconaNazwa", WybranyDostawca.SkroconaNazwa));
            else
            {
                // Without a short name, the full name is used, cut to its first 20 characters. A
                // 25-character name keeps characters 1 to 20, while a 12-character one is kept
                // whole.
                if (WybranyDostawca.Nazwa.Length > 20)
                {
                    ObiektyParametrow.Add(new Parametr("skroconaNazwa", WybranyDostawca.Nazwa.Remove(20)));
                }
                else
                {
                    ObiektyParametrow.Add(new Parametr("skroconaNazwa", WybranyDostawca.Nazwa));
                }
            }
            if (WybranyDostawca.Adres != null && WybranyDostawca.Adres.Length > 0) ObiektyParametrow.Add(new Parametr("adres", WybranyDostawca.Adres));
            else ObiektyParametrow.Add(new Parametr("adres", " "));
            if (WybranyDostawca.Tagi != null && WybranyDostawca.Tagi.Length > 0) ObiektyParametrow.Add(new Parametr("tagi", WybranyDostawca.Tagi));
            else ObiektyParametrow.Add(new Parametr("tagi", "#"));
            if (WybranyDostawca.Email != null && WybranyDostawca.Email.Length > 0) ObiektyParametrow.Add(new Parametr("email", WybranyDostawca.Email));
            else ObiektyParametrow.Add(new Parametr("email", " "));
            // Format "d" sends the enum's numeric value, the same number WczytanieDostawcow casts
            // back when loading.
            ObiektyParametrow.Add(new Parametr("czestotliwosc", WybranyDostawca.CzestotliwoscZamawiania.ToString("d")));
            if (WybranyDostawca.ZamawiacAutomatycznie)
            {
                ObiektyParametrow.Add(new Parametr("zamawiacAutomatycznie", "1"));
                if (WybranyDostawca.CzestotliwoscZamawiania == Czestotliwosc.miesiac)
                {
                    // Builds the text that the WybranyDostawca setter parses. Flag true with day
                    // "5" gives "Przed 5"; flag false with day "ostatni" gives "Po ostatni".
                    string dataZamowienia = "";
                    if(ZamowicPrzedDniemMiesiaca){dataZamowienia += "Przed ";}
                    else { dataZamowienia += "Po "; }

                    dataZamowienia += WybranyDzienMiesiaca;

                    ObiektyParametrow.Add(new Parametr("dzienZamowienia", dataZamowienia));
                }
                else
                {
                    // Other frequencies store the weekday's enum name, which Enum.TryParse reads
                    // back when the supplier is selected.
                    ObiektyParametrow.Add(new Parametr("dzienZamowienia", WybranyDzienTygodnia.ToString()));
                }
            }
            else
            {
                // Without automatic ordering, the day is stored as "-", the same placeholder used
                // for NULL when loading.
                ObiektyParametrow.Add(new Parametr("zamawiacAutomatycznie", "0"));
                ObiektyParametrow.Add(new Parametr("dzienZamowienia", "-"));
            }
            return ObiektyParametrow;
        }

        private void modyfikowanieDostawcy()
        {
            // Nothing is written unless the user answers Yes.
            MessageBoxResult rezultat = MessageBox.Show("Czy napewno chcesz zmienic dane stanowiska?",
                "Modyfikacja stanowiska", MessageBoxButton.YesNo);
            if (rezultat == MessageBoxResult.Yes)
            {
                // kwerenda SQL z parametrami:
                string SQL = "update dostawcy set nazwa = @nazwa ,skrocona_nazwa = @skroconaNazwa, adres = @adres, tagi = @tagi, email = @email,zamawiac_automatycznie= @zamawiacAutomatycznie, czestotliwosc = @czestotliwosc, dzien_zamowienia = @dzienZamowienia where id=@id ;";
                List<Parametr> ObiektyParametrow = przypisanieParametrow();
                // The id parameter is appended after the shared set and picks the row to update by
                // WybranyDostawca.Id.
                ObiektyParametrow.Add(new Parametr("id", WybranyDostawca.Id.ToString()));
                ObslugaSQL.PrzeslijDoSQL(SQL, ObiektyParametrow);
                WczytanieDostawcow();
            }
        }

    }
}
