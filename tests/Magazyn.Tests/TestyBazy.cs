using System.Collections.Generic;
using System.Security;
using Magazyn.Model;
using Xunit;

// The tests share one database and the saved settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Magazyn.Tests
{
    /// <summary>
    /// Base of the tests: the saved settings are read as the program reads them at its start, the
    /// tables are emptied before each test, and the errors ObslugaSQL would show are collected.
    /// </summary>
    public abstract class TestyBazy
    {
        protected readonly List<string> PokazaneBledy = new List<string>();

        protected TestyBazy()
        {
            UstawieniaAPP.Czytaj();
            ObslugaSQL.PokazBlad = PokazaneBledy.Add;
            foreach (string tabela in new[] { "pracownicy", "dostawcy", "grupy_produktow", "pozycje_magazynowe" })
            {
                Sql("delete from " + tabela + ";");
            }
        }

        protected void Sql(string SQL, params Parametr[] parametry)
        {
            ObslugaSQL.PrzeslijDoSQL(SQL, new List<Parametr>(parametry));
            Assert.Empty(PokazaneBledy);
        }

        protected string Wartosc(string SQL, params Parametr[] parametry)
        {
            return ObslugaSQL.OdczytajSQL(SQL, new List<Parametr>(parametry));
        }

        protected static SecureString Wpisane(string tekst)
        {
            SecureString haslo = new SecureString();
            foreach (char znak in tekst)
            {
                haslo.AppendChar(znak);
            }
            return haslo;
        }
    }
}
