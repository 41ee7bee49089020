/*
 * Copies each saved setting into the static properties of ObslugaSQL, KonfiguracjaKomunikacji and
 * ObslugaOkien; App.OnStartup calls it first, before anything reads them.
 */
using System;
using Magazyn.Properties;

namespace Magazyn.Model
{
    /// <summary>
    /// Puts the saved settings into the classes that use them.
    /// </summary>
    public static class UstawieniaAPP
    {
        public static void Czytaj()
        {
            // A new Settings instance gives the values saved for the current user, or the
            // defaults.
            Settings ustawienia = new Settings();
            ObslugaSQL.Serwer = ustawienia.Serwer;
            ObslugaSQL.Baza = ustawienia.Baza;
            ObslugaSQL.Login = ustawienia.Login;
            // Passwords are copied still encrypted and are decrypted only where they are used.
            ObslugaSQL.HasloSQL = ustawienia.HasloSQL;
            TypSQL wybranyTyp;
            // The result is ignored, so an unknown name leaves the default value, MySQL, the first
            // enum member.
            Enum.TryParse(ustawienia.TypSQL, out wybranyTyp);
            ObslugaSQL.WybranyTyp = wybranyTyp;
            KonfiguracjaKomunikacji.EmailAutomatu = ustawienia.EmailAutomatu;
            KonfiguracjaKomunikacji.EmailKopii = ustawienia.EmailKopii;
            KonfiguracjaKomunikacji.SMTPAutomatu = ustawienia.SMTPAutomatu;
            KonfiguracjaKomunikacji.NaglowekMaila = ustawienia.NaglowekMaila;
            KonfiguracjaKomunikacji.StopkaMaila = ustawienia.StopkaMaila;
            KonfiguracjaKomunikacji.HasloMaila = ustawienia.HasloMaila;
            ObslugaOkien.HasloProgramu = ustawienia.HasloProgramu;
        }
    }
}
