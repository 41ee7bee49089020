using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace Magazyn.Model
{
    /// <summary>
    /// Product group that a stock item belongs to.
    /// </summary>
    public class GrupaProduktow
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }

        /// <summary>
        /// Fills the given collection anew with all product groups.
        /// </summary>
        public static void WczytanieGrupProduktow(ObservableCollection<GrupaProduktow> grupyProduktow)
        {
            grupyProduktow.Clear();
            DataTable pobranaTabela = new DataTable();
            ObslugaSQL.OdczytajSQL("select id, nazwa from grupy_produktow order by nazwa;", pobranaTabela, new List<Parametr>());
            foreach (DataRow row in pobranaTabela.Rows)
            {
                grupyProduktow.Add(new GrupaProduktow()
                {
                    Id = Convert.ToInt32(row["id"]),
                    Nazwa = (string)row["nazwa"]
                });
            }
        }
    }
}
