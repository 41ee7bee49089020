/*
 * Manages warehouse items. It lists the items that match a search text, loads suppliers and
 * product groups for the pickers, and adds or updates one item from the current selection. Picking
 * an item also picks its supplier. Changing the search text reruns the search and replaces the
 * whole list. Dodaj and Modyfikuj are enabled only when their fields are filled in. Both write
 * through WpisanieParametrow and ObslugaSQL.PrzeslijDoSQL, and each write is followed by a reload
 * using the current search text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Magazyn.Model;
using System.Data;
using System.Windows;

namespace Magazyn.ModelWidoku
{
    class ModelWidokuDodajPozycje : AktywneOkna
    {
        public ObservableCollection<PozycjaMagazynowa> PozycjeMagazynowe { get; set; }
        public ObservableCollection<Dostawca> Dostawcy { get; set; }
        public ObservableCollection<GrupaProduktow> GrupyProduktow { get; set; }
        private PozycjaMagazynowa _wybranaPozycja;
        private GrupaProduktow _wybranaGrupa;
        /// <summary>
        /// Selecting an item whose IdDostawcy is above 0 also selects the supplier with that Id
        /// from Dostawcy. SingleOrDefault gives null when no supplier matches and throws when more
        /// than one does. A null item, or one with IdDostawcy 0, leaves WybranyDostawca as it was.
        /// Notifications for both properties are raised either way.
        /// </summary>
        public PozycjaMagazynowa WybranaPozycja
        {
            get { return _wybranaPozycja; }
            set
            {
                _wybranaPozycja = value;
                if (WybranaPozycja != null && WybranaPozycja.IdDostawcy > 0)
                {
                    WybranyDostawca = Dostawcy.SingleOrDefault(d => d.Id == WybranaPozycja.IdDostawcy);
                }
                OnPropertyChanged("WybranyDostawca");
                OnPropertyChanged("WybranaPozycja");
            }
        }
        public GrupaProduktow WybranaGrupa
        {
            get { return _wybranaGrupa; }
            set
            {
                _wybranaGrupa = value;
            }
        }
        private string _szukajka;
        public string Szukajka
        {
            get { return _szukajka; }
            set
            {
                _szukajka = value;
                // A new collection instance replaces the old one, so the change notification on
                // the next line is what makes the view show the results.
                PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
                OnPropertyChanged("PozycjeMagazynowe");
            }
        }
        public Dostawca WybranyDostawca { get; set; }
        /// <summary>
        /// The collections are created before WybranaPozycja and Szukajka are set, because those
        /// setters read or replace them. Setting Szukajka to an empty string runs the first search.
        /// </summary>
        public ModelWidokuDodajPozycje()
        {
            PozycjeMagazynowe = new ObservableCollection<PozycjaMagazynowa>();
            Dostawcy = new ObservableCollection<Dostawca>();
            GrupyProduktow = new ObservableCollection<GrupaProduktow>();
            WybranaPozycja = new PozycjaMagazynowa();
            WybranyDostawca = new Dostawca();
            Szukajka = "";
            GrupaProduktow.WczytanieGrupProduktow(GrupyProduktow);
            WczytanieDostawcow();
            PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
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
                        DodaniePozycjiMagazynowej();
                    }, argument =>
                    {
                        // A null selection is replaced by a new item, which runs the
                        // WybranaPozycja setter. The command is then enabled only with a non-empty
                        // description, a supplier with Id above 0 and a product group with Id
                        // above 0.
                        if (WybranaPozycja == null) { WybranaPozycja = new PozycjaMagazynowa(); }
                        {
                            if (WybranaPozycja != null &&
                                WybranaPozycja.Opis != null && WybranaPozycja.Opis.Length > 0 &&
                                WybranyDostawca != null && WybranyDostawca.Id > 0 &&
                                WybranaGrupa != null && WybranaGrupa.Id >0
                                )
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
                        ModyfikowaniePozycjiMagazynowej();
                    }, argument =>
                    {
                        // Uses the same null replacement as Dodaj. Updating also needs an existing
                        // item (Id above 0) and an item IdDostawcy above 0, besides a non-null
                        // supplier and a group with Id above 0.
                        if (WybranaPozycja == null) { WybranaPozycja = new PozycjaMagazynowa(); }
                        {
                            if (WybranaPozycja != null &&
                                    WybranaPozycja.Opis != null && WybranaPozycja.Opis.Length > 0 &&
                                    WybranyDostawca != null && WybranaPozycja.IdDostawcy > 0 && WybranaPozycja.Id > 0 &&
                                    WybranaGrupa!=null && WybranaGrupa.Id >0
                                )
                            { return true; }
                        }
                        return false;
                    }
                    );
                }
                return _modyfikuj;
            }
        }
        private void WczytanieDostawcow()
        {
            // The picker shows the short name; the automatic-order flag is saved with the item.
            string SQL = "select skrocona_nazwa, id, zamawiac_automatycznie from dostawcy";
            DataTable pobranaTabela = new DataTable();
            List<Parametr> param = new List<Parametr>();
            ObslugaSQL.OdczytajSQL(SQL, pobranaTabela, param);

            foreach (DataRow row in pobranaTabela.Rows)
            {
                Dostawcy.Add(new Dostawca()
                {
                    Id = Convert.ToInt32(row["id"]),
                    SkroconaNazwa = (string)row["skrocona_nazwa"],
                    ZamawiacAutomatycznie = Convert.ToBoolean(row["zamawiac_automatycznie"])
                });
            }
            OnPropertyChanged("Dostawcy");
        }
        private void DodaniePozycjiMagazynowej()
        {
            List<Parametr> parametr = new List<Parametr>();
            // The result of the two-argument OdczytajSQL is read as a row count, and the insert is
            // refused when more than 250 rows exist. With 250 rows it goes ahead and makes 251;
            // with 251 it shows the message, waits two seconds and returns without writing.
            if (Convert.ToInt32(ObslugaSQL.OdczytajSQL("select count(*) from pozycje_magazynowe;", parametr)) > 250)
            {
                MessageBox.Show("Przekroczono dopuszalną ilość pozycji dla wersji demo.");
                System.Threading.Thread.Sleep(2000);
                return;
            }

            string SQL = "insert into pozycje_magazynowe (opis, id_dostawcy, numer_katalogowy, kod_kreskowy, zakladany_stan, zamawiac_automatycznie, ilosc_w_opakowaniu, id_grupy_produktow) values( @opis, @idDostawcy, @numerKatalogowy, @kodKreskowy, @zakladanyStan, @zamawiacAutomatycznie, @iloscWOpakowaniu, @idGrupyProduktow); ";
            List<Parametr> ObiektyParametrow = new List<Parametr>();
            // Parameters come from the current item, supplier and group. The list on screen is
            // then refreshed with the same search text.
            WpisanieParametrow(ObiektyParametrow);
            ObslugaSQL.PrzeslijDoSQL(SQL, ObiektyParametrow);
            PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
            OnPropertyChanged("PozycjeMagazynowe");
        }
        private void ModyfikowaniePozycjiMagazynowej()
        {
            

            string SQL = "update pozycje_magazynowe set opis=@opis ,id_dostawcy=@idDostawcy ,numer_katalogowy=@numerKatalogowy ,kod_kreskowy=@kodKreskowy ,zakladany_stan=@zakladanyStan ,zamawiac_automatycznie=@zamawiacAutomatycznie, ilosc_w_opakowaniu=@iloscWOpakowaniu,id_grupy_produktow=@idGrupyProduktow where id=@id; ";

            
            List<Parametr> ObiektyParametrow = new List<Parametr>();
            // Uses the same parameter set as the insert; the id parameter feeds the where clause,
            // so the row with WybranaPozycja.Id is the one changed.
            WpisanieParametrow(ObiektyParametrow);
            ObslugaSQL.PrzeslijDoSQL(SQL, ObiektyParametrow);
            PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
            OnPropertyChanged("PozycjeMagazynowe");
        }
        /// <summary>
        /// Fills the parameters shared by insert and update, all as strings. It needs non-null
        /// WybranaPozycja, WybranyDostawca and WybranaGrupa, which the CanExecute checks ensure.
        /// Missing or non-positive values get defaults: a null or empty barcode becomes "", a
        /// ZakladanyStan of 0 or less becomes "0", and an IloscWOpakowaniu of 0 or less becomes
        /// "1". For example, an IloscWOpakowaniu of -3 is stored as 1.
        /// </summary>
        private void WpisanieParametrow(List<Parametr> Parametry)
        {
            Parametry.Add(new Parametr("id", WybranaPozycja.Id.ToString()));
            Parametry.Add(new Parametr("opis", WybranaPozycja.Opis));
            Parametry.Add(new Parametr("idDostawcy", WybranyDostawca.Id.ToString()));
            Parametry.Add(new Parametr("numerKatalogowy", WybranaPozycja.NumerKatalogowy));
            Parametry.Add(new Parametr("idGrupyProduktow", WybranaGrupa.Id.ToString()));
            if (WybranaPozycja.KodKreskowy != null && WybranaPozycja.KodKreskowy.Length > 0)
            { Parametry.Add(new Parametr("kodKreskowy", WybranaPozycja.KodKreskowy)); }
            else { Parametry.Add(new Parametr("kodKreskowy", "")); }
            if (WybranaPozycja.ZakladanyStan > 0)
            { Parametry.Add(new Parametr("zakladanyStan", WybranaPozycja.ZakladanyStan.ToString())); }
            else { Parametry.Add(new Parametr("zakladanyStan", "0")); }
            // The automatic-order flag is taken from the selected supplier, as "1" or "0", not
            // from the item itself.
            if (WybranyDostawca.ZamawiacAutomatycznie)
            { Parametry.Add(new Parametr("zamawiacAutomatycznie", "1")); }
            else { Parametry.Add(new Parametr("zamawiacAutomatycznie", "0")); }
            if (WybranaPozycja.IloscWOpakowaniu > 0)
            { Parametry.Add(new Parametr("iloscWOpakowaniu", WybranaPozycja.IloscWOpakowaniu.ToString())); }
            else { Parametry.Add(new Parametr("iloscWOpakowaniu", "1")); }
        }
    }
}
