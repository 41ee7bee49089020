/*
 * Tests for the stock issue and receipt view model and the product-group view model. Each test
 * starts from the tables the base class empties, inserts rows with SQL where it needs them, and
 * then drives the view model's commands. The checks read the result either from the view model or
 * straight from the database.
 */
using Magazyn.ModelWidoku;
using Xunit;

namespace Magazyn.Tests
{
    public class TestyMagazynu : TestyBazy
    {
        [Fact]
        public void WydanieIPrzyjecieZmieniajaStan()
        {
            Sql("insert into pozycje_magazynowe (opis, stan) values ('Wiertło 5 mm', 10);");
            ModelWidokuWydajPrzyjmij model = new ModelWidokuWydajPrzyjmij();
            // Assert.Single shows that the constructor loaded the one inserted row, so the model
            // reads the table when it is created.
            model.WybranaPozycja = Assert.Single(model.PozycjeMagazynowe);

            model.Ilosc = 4;
            // Issuing 4 from a stock of 10 leaves 6 on the in-memory item.
            model.Wydaj.Execute(null);
            Assert.Equal(6, model.WybranaPozycja.Stan);
            model.Ilosc = 5;
            model.Przyjmij.Execute(null);
            // Receiving 5 then gives 6 + 5 = 11, read back from the table to show that the change
            // is stored and not only held in the object.
            Assert.Equal("11", Wartosc("select stan from pozycje_magazynowe;"));
        }

        [Fact]
        public void WydanieNieWiecejNizStan()
        {
            Sql("insert into pozycje_magazynowe (opis, stan) values ('Młotek', 3);");
            ModelWidokuWydajPrzyjmij model = new ModelWidokuWydajPrzyjmij();
            model.Ilosc = 3;
            // With no item selected, both commands are disabled even though a quantity is set.
            Assert.False(model.Wydaj.CanExecute(null));
            Assert.False(model.Przyjmij.CanExecute(null));

            model.WybranaPozycja = model.PozycjeMagazynowe[0];
            // Issuing the whole stock of 3 is allowed, while 4 is over the stock and is refused.
            Assert.True(model.Wydaj.CanExecute(null));
            model.Ilosc = 4;
            Assert.False(model.Wydaj.CanExecute(null));
            Assert.True(model.Przyjmij.CanExecute(null));
            // Receiving needs a quantity above zero, so 0 disables it.
            model.Ilosc = 0;
            Assert.False(model.Przyjmij.CanExecute(null));
        }

        [Fact]
        public void NowaGrupaNaLiscieIWOknieDodawaniaPozycji()
        {
            ModelWidokuDodajGrupeProduktow model = new ModelWidokuDodajGrupeProduktow();
            // An empty name keeps Dodaj disabled.
            Assert.False(model.Dodaj.CanExecute(null));
            model.Nazwa = "Klucze";
            model.Dodaj.Execute(null);

            Assert.Equal("Klucze", Assert.Single(model.GrupyProduktow).Nazwa);
            // A newly built item view model lists the group, so the group was saved to the
            // database.
            Assert.Contains(new ModelWidokuDodajPozycje().GrupyProduktow, grupa => grupa.Nazwa == "Klucze");
        }
    }
}
