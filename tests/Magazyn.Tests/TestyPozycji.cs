/*
 * Tests for the item view model and the static item search. The constructor adds one supplier with
 * automatic ordering switched on and one product group after the base class has emptied the
 * tables. DodajPozycje then inserts items that point at that supplier. The tests check the command
 * rules, the substitute values written on save and search over three columns.
 */
using System;
using System.Linq;
using Magazyn.Model;
using Magazyn.ModelWidoku;
using Xunit;

namespace Magazyn.Tests
{
    public class TestyPozycji : TestyBazy
    {
        private readonly int idDostawcy;

        public TestyPozycji()
        {
            Sql("insert into dostawcy (nazwa, skrocona_nazwa, tagi, email, zamawiac_automatycznie) values ('Hurtownia Narzędzi', 'Hurtownia', '#', ' ', 1);");
            // max(id) is the supplier that was just inserted, because the table was emptied and
            // only this row was added.
            idDostawcy = Convert.ToInt32(Wartosc("select max(id) from dostawcy;"));
            Sql("insert into grupy_produktow (nazwa) values ('Wiertła');");
        }

        private void DodajPozycje(string opis, string numerKatalogowy, string kodKreskowy)
        {
            // The values go in as named parameters, so a null catalogue number reaches the
            // database as a parameter value and is not built into the SQL text.
            Sql("insert into pozycje_magazynowe (opis, id_dostawcy, numer_katalogowy, kod_kreskowy) values (@opis, @idDostawcy, @numer, @kod);",
                new Parametr("opis", opis), new Parametr("idDostawcy", idDostawcy.ToString()),
                new Parametr("numer", numerKatalogowy), new Parametr("kod", kodKreskowy));
        }

        [Fact]
        public void PozycjaZmodyfikowanaIOdnalezionaWyszukiwaniem()
        {
            DodajPozycje("Wiertło 5 mm", "WD-5", "5900001");
            ModelWidokuDodajPozycje model = new ModelWidokuDodajPozycje();
            PozycjaMagazynowa pozycja = Assert.Single(model.PozycjeMagazynowe);
            // The assertion below shows that selecting an item also sets WybranyDostawca from the
            // item's supplier id.
            model.WybranaPozycja = pozycja;
            // Picking the item picks its supplier.
            Assert.Equal(idDostawcy, model.WybranyDostawca.Id);
            model.WybranaGrupa = Assert.Single(model.GrupyProduktow);

            pozycja.Opis = "Wiertło 6 mm";
            pozycja.NumerKatalogowy = "WD-6";
            // The edits were made on the selected object itself, and Modyfikuj stores them.
            model.Modyfikuj.Execute(null);

            // Setting Szukajka refilters PozycjeMagazynowe; only the saved new catalogue number is
            // searched, so a hit proves that the update reached the table.
            model.Szukajka = "WD-6";
            Assert.Equal("Wiertło 6 mm", Assert.Single(model.PozycjeMagazynowe).Opis);
        }

        [Fact]
        public void ZapisanaPozycjaDostajeWartosciZastepcze()
        {
            DodajPozycje("Młotek", null, "5900002");
            ModelWidokuDodajPozycje model = new ModelWidokuDodajPozycje();
            model.WybranaPozycja = model.PozycjeMagazynowe[0];
            model.WybranaGrupa = model.GrupyProduktow[0];
            model.WybranaPozycja.KodKreskowy = null;
            // A negative target stock and a pack quantity of 0 are set so that the save has to
            // replace them.
            model.WybranaPozycja.ZakladanyStan = -3;
            model.WybranaPozycja.IloscWOpakowaniu = 0;
            model.Modyfikuj.Execute(null);

            // The null barcode is stored as an empty string, the target stock of -3 becomes 0, and
            // the pack quantity of 0 becomes 1.
            Assert.Equal("", Wartosc("select kod_kreskowy from pozycje_magazynowe;"));
            Assert.Equal("0", Wartosc("select zakladany_stan from pozycje_magazynowe;"));
            Assert.Equal("1", Wartosc("select ilosc_w_opakowaniu from pozycje_magazynowe;"));
            // The automatic-order flag follows the supplier.
            Assert.Equal("True", Wartosc("select zamawiac_automatycznie from pozycje_magazynowe;"));
        }

        [Fact]
        public void WyszukiwanieSzukaWOpisieNumerzeKatalogowymIKodzieKreskowym()
        {
            DodajPozycje("Wiertło 5 mm", "WD-5", "5900001");
            DodajPozycje("Młotek ślusarski", "ML-300", "5900002");
            DodajPozycje("Klucz płaski 13", "KP-13", "5900003");

            // An empty search returns all three items.
            Assert.Equal(3, PozycjaMagazynowa.SzukaniePozycjiMagazynowych("").Count);
            // The search matches a substring of the description, the catalogue number or the
            // barcode: "KP-1" matches only KP-13, and "00001" matches only 5900001.
            Assert.Equal("Młotek ślusarski", Assert.Single(PozycjaMagazynowa.SzukaniePozycjiMagazynowych("ślusar")).Opis);
            Assert.Equal("Klucz płaski 13", Assert.Single(PozycjaMagazynowa.SzukaniePozycjiMagazynowych("KP-1")).Opis);
            Assert.Equal("Wiertło 5 mm", Assert.Single(PozycjaMagazynowa.SzukaniePozycjiMagazynowych("00001")).Opis);
            Assert.Empty(PozycjaMagazynowa.SzukaniePozycjiMagazynowych("piła"));
        }

        [Fact]
        public void DodajWymagaOpisuDostawcyIGrupyAModyfikujZapisanejPozycji()
        {
            ModelWidokuDodajPozycje model = new ModelWidokuDodajPozycje();
            // A new, unsaved item gets a description and a supplier but no group yet.
            model.WybranaPozycja = new PozycjaMagazynowa() { Opis = "Piła", IdDostawcy = idDostawcy };
            model.WybranyDostawca = model.Dostawcy.Single();
            Assert.False(model.Dodaj.CanExecute(null));

            model.WybranaGrupa = model.GrupyProduktow.Single();
            // With a description, a supplier and a group set, adding is allowed.
            Assert.True(model.Dodaj.CanExecute(null));
            // Not saved yet: no id to modify.
            Assert.False(model.Modyfikuj.CanExecute(null));

            model.WybranaPozycja.Opis = "";
            // Emptying the description disables adding again.
            Assert.False(model.Dodaj.CanExecute(null));
        }
    }
}
