/*
 * Tests for the settings view model, the string encryption helpers and the database error path.
 * Zastosuj is checked in every place it writes: the saved Settings, the static
 * KonfiguracjaKomunikacji values, the encrypted program password and the console config file.
 * Passwords are compared in encrypted form after a decrypt with SzyfrowanieStringow.Klucz.
 */
using System.IO;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using Magazyn.Model;
using Magazyn.ModelWidoku;
using Magazyn.Properties;
using Xunit;

namespace Magazyn.Tests
{
    public class TestyUstawien : TestyBazy
    {
        /// <summary>
        /// Decrypts with the default key unless another key is given, and returns plain text so
        /// that assertions can compare it.
        /// </summary>
        private static string Odszyfrowane(string zaszyfrowany, string klucz = SzyfrowanieStringow.Klucz)
        {
            return ObslugaSecureString.SecureStringToString(SzyfrowanieStringow.Decrypt(zaszyfrowany, klucz));
        }

        [Fact]
        public void ZastosujZapisujeIWczytujeUstawienia()
        {
            ModelWidokuUstawienia model = new ModelWidokuUstawienia();
            model.EmailKopii = "kopia@sklep.pl";
            model.SMTPAutomatu = "smtp.sklep.pl:587";
            // The header holds CRLF, quotes, an ampersand, angle brackets and a colon, characters
            // that must be escaped in XML.
            model.NaglowekMaila = "Dzień dobry,\r\nzamawiamy u \"Kowalski & Syn\" <narzędzia>:";
            model.HasloProgramu = Wpisane("tajne");
            model.PowtorzoneHasloProgramu = Wpisane("tajne");
            model.Zastosuj.Execute(null);

            Assert.Equal("kopia@sklep.pl", new Settings().EmailKopii);
            Assert.Equal("kopia@sklep.pl", KonfiguracjaKomunikacji.EmailKopii);
            Assert.Equal("smtp.sklep.pl:587", KonfiguracjaKomunikacji.SMTPAutomatu);
            Assert.Equal("tajne", Odszyfrowane(ObslugaOkien.HasloProgramu));
            // The exact text of the add element is checked in the raw file, not only its parsed
            // value.
            Assert.Contains("<add key=\"SMTPAutomatu\" value=\"smtp.sklep.pl:587\"/>", File.ReadAllText("KonfiguracjaKonsoli.config"));
            // The console program reads the header back as it was written.
            XElement naglowek = XDocument.Load("KonfiguracjaKonsoli.config").Descendants("add").Single(e => (string)e.Attribute("key") == "NaglowekMaila");
            // Parsing the file as XML must give back the header exactly as it was set.
            Assert.Equal(model.NaglowekMaila, (string)naglowek.Attribute("value"));
            // The database settings, kept as they were, still reach the database.
            Assert.Equal("0", Wartosc("select count(*) from pracownicy;"));
        }

        [Fact]
        public void ZastosujWymagaZgodnychHaselProgramu()
        {
            ModelWidokuUstawienia model = new ModelWidokuUstawienia();
            model.HasloProgramu = Wpisane("tajne");
            // Only one password is typed, so applying is refused; it is also refused while the two
            // differ.
            Assert.False(model.Zastosuj.CanExecute(null));
            model.PowtorzoneHasloProgramu = Wpisane("tajna");
            Assert.False(model.Zastosuj.CanExecute(null));
            model.PowtorzoneHasloProgramu = Wpisane("tajne");
            Assert.True(model.Zastosuj.CanExecute(null));
        }

        [Fact]
        public void HasloProgramuPorownaneZWpisanym()
        {
            // The check ModelWidokuHasla makes on OK.
            ObslugaOkien.HasloProgramu = SzyfrowanieStringow.Encrypt("tajne", SzyfrowanieStringow.Klucz);
            // The stored value is decrypted to a SecureString and compared with the typed one
            // without making a plain string.
            SecureString zapisane = SzyfrowanieStringow.Decrypt(ObslugaOkien.HasloProgramu, SzyfrowanieStringow.Klucz);
            Assert.True(ObslugaSecureString.IsEqualTo(zapisane, Wpisane("tajne")));
            Assert.False(ObslugaSecureString.IsEqualTo(zapisane, Wpisane("tajna")));
        }

        [Fact]
        public void SzyfrowanieOdwracalneZTymSamymKluczem()
        {
            string zaszyfrowane = SzyfrowanieStringow.Encrypt("Hasło żółć", SzyfrowanieStringow.Klucz);
            // The encrypted text must not contain the plain text.
            Assert.DoesNotContain("Hasło", zaszyfrowane);
            Assert.Equal("Hasło żółć", Odszyfrowane(zaszyfrowane));
            // A wrong key, a damaged value and an empty one give an empty password.
            Assert.NotEqual("Hasło żółć", Odszyfrowane(zaszyfrowane, "inny klucz"));
            Assert.Equal("", Odszyfrowane("to nie jest szyfr"));
            Assert.Equal("", Odszyfrowane(""));
        }

        [Fact]
        public void BladBazyPokazanyAOdczytDajeNull()
        {
            // The database password is replaced with an encrypted wrong one, so the next read
            // fails.
            ObslugaSQL.HasloSQL = SzyfrowanieStringow.Encrypt("złe hasło", SzyfrowanieStringow.Klucz);
            // A failed read returns null instead of throwing, and the error goes to PokazBlad,
            // which the base class routes into PokazaneBledy.
            Assert.Null(Wartosc("select count(*) from pracownicy;"));
            Assert.Contains("Access denied", Assert.Single(PokazaneBledy));
        }
    }
}
