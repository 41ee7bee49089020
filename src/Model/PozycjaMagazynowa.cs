/*
 * Maps rows of pozycje_magazynowe to stock items: the search text becomes one LIKE pattern,
 * ObslugaSQL fills a DataTable, and each row becomes a new item in a fresh collection that the
 * view models bind to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

namespace Magazyn.Model
{
    /// <summary>
    /// Stock item: what is ordered, from whom, and how many are on hand (Stan).
    /// </summary>
    public class PozycjaMagazynowa
    {
        public int Id { get; set; }
        public string Opis { get; set; }
        public int IdDostawcy { get; set; }
        public string NumerKatalogowy { get; set; }
        public string KodKreskowy { get; set; }
        public int ZakladanyStan { get; set; }
        public int IloscWOpakowaniu { get; set; }
        public int Stan { get; set; }

        /// <summary>
        /// Items whose description, catalogue number or barcode contains the text; all items for
        /// an empty text.
        /// </summary>
        public static ObservableCollection<PozycjaMagazynowa> SzukaniePozycjiMagazynowych(string szukajka)
        {
            string SQL = "select * from pozycje_magazynowe where opis like @szukajka or numer_katalogowy like @szukajka or kod_kreskowy like @szukajka order by opis;";
            List<Parametr> parametry = new List<Parametr>();
            // The one pattern serves all three columns; "śruba" becomes "%śruba%", and an empty
            // text gives "%%", which matches every non-null value.
            parametry.Add(new Parametr("szukajka", "%" + szukajka + "%"));
            DataTable pobranaTabela = new DataTable();
            // On a database error the message is shown here and no exception reaches the caller;
            // the loop then reads whatever rows the table holds.
            ObslugaSQL.OdczytajSQL(SQL, pobranaTabela, parametry);

            // A new collection on each call, so a caller has to take the returned one rather than
            // keep an older one.
            ObservableCollection<PozycjaMagazynowa> pozycje = new ObservableCollection<PozycjaMagazynowa>();
            foreach (DataRow row in pobranaTabela.Rows)
            {
                // A null supplier becomes 0 and null catalogue numbers or barcodes stay null, but
                // a null opis or numeric column makes the cast or Convert.ToInt32 throw.
                pozycje.Add(new PozycjaMagazynowa()
                {
                    Id = Convert.ToInt32(row["id"]),
                    Opis = (string)row["opis"],
                    IdDostawcy = row["id_dostawcy"] == DBNull.Value ? 0 : Convert.ToInt32(row["id_dostawcy"]),
                    NumerKatalogowy = row["numer_katalogowy"] as string,
                    KodKreskowy = row["kod_kreskowy"] as string,
                    ZakladanyStan = Convert.ToInt32(row["zakladany_stan"]),
                    IloscWOpakowaniu = Convert.ToInt32(row["ilosc_w_opakowaniu"]),
                    Stan = Convert.ToInt32(row["stan"])
                });
            }
            return pozycje;
        }
    }
}
