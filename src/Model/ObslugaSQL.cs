using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using MySqlConnector;

namespace Magazyn.Model
{
    /// <summary>
    /// Runs the program's SQL on the database named in the settings, with the values as
    /// parameters. A failure is shown to the user.
    /// </summary>
    public static class ObslugaSQL
    {
        #region Ustawienia
        public static string Serwer { get; set; }
        public static string Baza { get; set; }
        public static string Login { get; set; }
        /// <summary>
        /// Encrypted, as stored in the settings.
        /// </summary>
        public static string HasloSQL { get; set; }
        public static TypSQL WybranyTyp { get; set; }
        /// <summary>
        /// Shows an error to the user; kept apart so that the rest loads without WPF.
        /// </summary>
        internal static Action<string> PokazBlad = tekst => MessageBox.Show(tekst);
        #endregion

        #region Metody
        /// <summary>
        /// Fills the table with the result of the query.
        /// </summary>
        public static void OdczytajSQL(string SQL, DataTable tabela, List<Parametr> parametry)
        {
            try
            {
                using (MySqlConnection polaczenie = Polaczenie())
                using (MySqlCommand komenda = Komenda(SQL, parametry, polaczenie))
                using (MySqlDataAdapter adapter = new MySqlDataAdapter(komenda))
                {
                    adapter.Fill(tabela);
                }
            }
            catch (Exception ex)
            {
                PokazBlad(ex.Message);
            }
        }

        /// <summary>
        /// The first value of the result as text; null when the query fails.
        /// </summary>
        public static string OdczytajSQL(string SQL, List<Parametr> parametry)
        {
            try
            {
                using (MySqlConnection polaczenie = Polaczenie())
                using (MySqlCommand komenda = Komenda(SQL, parametry, polaczenie))
                {
                    polaczenie.Open();
                    return Convert.ToString(komenda.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                PokazBlad(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs a statement that changes data.
        /// </summary>
        public static void PrzeslijDoSQL(string SQL, List<Parametr> parametry)
        {
            try
            {
                using (MySqlConnection polaczenie = Polaczenie())
                using (MySqlCommand komenda = Komenda(SQL, parametry, polaczenie))
                {
                    polaczenie.Open();
                    komenda.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                PokazBlad(ex.Message);
            }
        }

        private static MySqlConnection Polaczenie()
        {
            MySqlConnectionStringBuilder ustawienia = new MySqlConnectionStringBuilder()
            {
                Server = Serwer,
                Database = Baza,
                UserID = Login,
                Password = ObslugaSecureString.SecureStringToString(SzyfrowanieStringow.Decrypt(HasloSQL, SzyfrowanieStringow.Klucz))
            };
            return new MySqlConnection(ustawienia.ConnectionString);
        }

        private static MySqlCommand Komenda(string SQL, List<Parametr> parametry, MySqlConnection polaczenie)
        {
            MySqlCommand komenda = new MySqlCommand(SQL, polaczenie);
            foreach (Parametr parametr in parametry)
            {
                komenda.Parameters.AddWithValue("@" + parametr.Nazwa.TrimStart('@'), (object)parametr.Wartosc ?? DBNull.Value);
            }
            return komenda;
        }
        #endregion
    }
}
