/*
 * Mail tests that save real settings, send a message and find the stored copy in the server's
 * maildir, plus a send to an address where nothing answers. The first test saves Settings before
 * building the view model, because the view model takes its copy address from the saved settings.
 * The helper decodes encoded header words so that the subject can be compared as plain text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Magazyn.Model;
using Magazyn.ModelWidoku;
using Magazyn.Properties;
using Xunit;

namespace Magazyn.Tests
{
    /// <summary>
    /// Sends through the SMTP test server that .ci/run starts (MAGAZYN_SMTP) and reads the
    /// message back from its maildir (MAGAZYN_MAILDIR).
    /// </summary>
    public class TestyPoczty
    {
        [Fact]
        public void WiadomoscZUstawienDocieraDoSerwera()
        {
            // A new GUID in the recipient lets the later Single pick this run's message out of a
            // maildir that may hold others.
            string adresat = "kopia-" + Guid.NewGuid().ToString("N") + "@sklep.pl";
            Settings ustawienia = new Settings()
            {
                EmailAutomatu = "automat@sklep.pl",
                SMTPAutomatu = Environment.GetEnvironmentVariable("MAGAZYN_SMTP"),
                HasloMaila = "",
                EmailKopii = adresat,
                NaglowekMaila = "Dzień dobry,",
                StopkaMaila = "Pozdrawiamy"
            };
            ustawienia.Save();
            // The automatic-orders screen reads the settings and sends its test to the copy address.
            ModelWidokuAutomatyczneZamowienia model = new ModelWidokuAutomatyczneZamowienia();
            Assert.True(KonfiguracjaKomunikacji.WyslijZamowienie(model.EmailKopii, "Zamówienie testowe", "Wiertło 5 mm  szt. 10"),
                KonfiguracjaKomunikacji.ExceptionWiadomosc);

            // Only the "new" subfolder is read, and exactly one file there must be addressed to
            // this recipient.
            string wiadomosc = Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("MAGAZYN_MAILDIR"), "new"))
                .Select(File.ReadAllText).Single(tekst => tekst.Contains("To: " + adresat));
            Assert.Contains("From: automat@sklep.pl", wiadomosc);
            // The subject has non-ASCII letters, so it may arrive as encoded words and is decoded
            // before it is compared.
            Assert.Contains("Subject: Zamówienie testowe", OdkodujNaglowki(wiadomosc));
            // The body starts after the first blank line, which separates it from the headers, and
            // is expected to be base64 of UTF-8 text.
            string tresc = wiadomosc.Substring(wiadomosc.IndexOf("\n\n") + 2);
            // The header, the order text and the footer from the settings are expected to be
            // joined by CRLF.
            Assert.Equal("Dzień dobry,\r\nWiertło 5 mm  szt. 10\r\nPozdrawiamy", Encoding.UTF8.GetString(Convert.FromBase64String(tresc)));
        }

        [Fact]
        public void BrakSerweraDajeFalseZPowodem()
        {
            // Clearing the reason first makes the final check prove that this call set it.
            KonfiguracjaKomunikacji.ExceptionWiadomosc = null;
            // The test relies on nothing listening on port 1 of the loopback address, so the send
            // must fail and return false.
            Assert.False(KonfiguracjaKomunikacji.WyslijZamowienie("kopia@sklep.pl", "Test", "treść",
                "automat@sklep.pl", "", "", "127.0.0.1:1", ""));
            Assert.False(string.IsNullOrEmpty(KonfiguracjaKomunikacji.ExceptionWiadomosc));
        }

        /// <summary>
        /// Decodes the header words encoded as =?utf-8?B?...?= or =?utf-8?Q?...?=.
        /// </summary>
        private static string OdkodujNaglowki(string tekst)
        {
            // Group 1 holds the encoding letter and group 2 the encoded text; the lazy match stops
            // at the first "?=", and IgnoreCase also accepts "UTF-8".
            return Regex.Replace(tekst, @"=\?utf-8\?([BQ])\?(.*?)\?=", slowo =>
            {
                if (slowo.Groups[1].Value.ToUpper() == "B")
                {
                    return Encoding.UTF8.GetString(Convert.FromBase64String(slowo.Groups[2].Value));
                }
                List<byte> bajty = new List<byte>();
                string q = slowo.Groups[2].Value;
                for (int i = 0; i < q.Length; i++)
                {
                    // In Q encoding "=" and two hex digits stand for one byte, for example "=41"
                    // gives 0x41, and i += 2 skips those digits; "_" stands for a space.
                    if (q[i] == '=') { bajty.Add(Convert.ToByte(q.Substring(i + 1, 2), 16)); i += 2; }
                    else { bajty.Add((byte)(q[i] == '_' ? ' ' : q[i])); }
                }
                // The bytes are collected first because one UTF-8 letter may span several encoded
                // bytes.
                return Encoding.UTF8.GetString(bajty.ToArray());
            }, RegexOptions.IgnoreCase);
        }
    }
}
