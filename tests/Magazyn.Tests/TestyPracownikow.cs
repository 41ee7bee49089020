/*
 * Tests for the employee view model. One test adds an employee, edits it and checks the row
 * through a new model. The other checks when the add and modify commands are enabled.
 */
using Magazyn.Model;
using Magazyn.ModelWidoku;
using Xunit;

namespace Magazyn.Tests
{
    public class TestyPracownikow : TestyBazy
    {
        [Fact]
        public void PracownikDodanyIZmodyfikowany()
        {
            ModelWidokuPracownika model = new ModelWidokuPracownika();
            model.WybranyPracownik = new Pracownik() { Imie = "Jan", Nazwisko = "Kowalski", Status = true };
            // Adding reloads Pracownicy, so the saved row shows up as its only entry.
            model.DodajKlik.Execute(null);

            Pracownik dodany = Assert.Single(model.Pracownicy);
            Assert.Equal("Kowalski", dodany.Nazwisko);
            Assert.True(dodany.Status);

            dodany.Nazwisko = "Nowak";
            dodany.Status = false;
            model.WybranyPracownik = dodany;
            // The edited object goes back into WybranyPracownik before the modify command runs.
            model.ModyfikujKlik.Execute(null);

            // A fresh model reads from the database, so the change is stored; the unchanged Id
            // shows that the row was updated and no second row was inserted.
            Pracownik zmieniony = Assert.Single(new ModelWidokuPracownika().Pracownicy);
            Assert.Equal(dodany.Id, zmieniony.Id);
            Assert.Equal("Jan Nowak", zmieniony.Imie + " " + zmieniony.Nazwisko);
            Assert.False(zmieniony.Status);
        }

        [Fact]
        public void PracownikWymagaImieniaINazwiska()
        {
            ModelWidokuPracownika model = new ModelWidokuPracownika();
            model.WybranyPracownik = null;
            // With no employee selected, adding is disabled.
            Assert.False(model.DodajKlik.CanExecute(null));
            // The rule puts an empty employee in place of no selection, for the bound fields.
            Assert.NotNull(model.WybranyPracownik);

            model.WybranyPracownik.Imie = "Jan";
            // A first name alone is not enough, and modifying stays disabled as well.
            Assert.False(model.DodajKlik.CanExecute(null));
            Assert.False(model.ModyfikujKlik.CanExecute(null));
            model.WybranyPracownik.Nazwisko = "Kowalski";
            Assert.True(model.DodajKlik.CanExecute(null));
            // Not saved yet (Id 0): there is no row to update.
            Assert.False(model.ModyfikujKlik.CanExecute(null));
        }
    }
}
