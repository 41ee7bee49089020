/*
 * Drives the main warehouse window: it lists stock items filtered by a search text, offers
 * commands that open the other windows or reload the list, and checks a network license when
 * created. The constructor loads settings if needed, forces TLS 1.2, fills the list for an empty
 * search, makes closing the main window shut the application down and starts the license check.
 * That check sends a GET with a program id and an MD5 hash of the first active adapter's hardware
 * address. If the license is missing or expired, it tries a POST to the same URL and reads again,
 * and otherwise shuts down.
 */
using Magazyn.Model;
using Magazyn.Widok;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Web.UI;

namespace Magazyn.ModelWidoku
{
    internal class ModelWidokuMainWindow : AktywneOkna, INotifyPropertyChanged
    {
        public static System.Timers.Timer Zegarek { get; set; }

        #region Konstruktor
        /// <summary>
        /// Order matters: settings must be loaded before the item query reaches the database, and
        /// the closing handler attaches to Application.Current.MainWindow, so that window must
        /// already exist.
        /// </summary>
        public ModelWidokuMainWindow()
        {
            if (ObslugaSQL.Serwer == null)
            {
                UstawieniaAPP.Czytaj();
            }
            // Process-wide setting applied before the HTTPS license requests.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            PozycjeMagazynowe = new ObservableCollection<PozycjaMagazynowa>();
            
            // Assigning through the property runs its setter, which already queries items for the
            // empty filter and raises the change notification.
            Szukajka = "";
            PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
            // Closing the main window ends the whole application, including any other open
            // windows.
            Application.Current.MainWindow.Closing += new CancelEventHandler(MainWindow_Closing);
            // The check is async void: the constructor returns before it finishes, and its outcome
            // arrives later through DataKoncaLicencji or a shutdown.
            OdczytLicencjiSieciowej();
        }

        #endregion
        #region Wlasciwosci
        public ObservableCollection<PozycjaMagazynowa> PozycjeMagazynowe { get; set; }
        /// <summary>
        /// Set from the license response by WeryfikacjaLicencji, also when the date found is
        /// already past.
        /// </summary>
        public DateTime DataKoncaLicencji {get; private set;}

        private string _szukajka;
        public string Szukajka
        {
            get
            {
                return _szukajka;
            }
            // Every change of the search text reruns the database search; only PozycjeMagazynowe
            // is announced, not Szukajka itself.
            set
            {
                _szukajka = value;
                PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
                OnPropertyChanged(new string[] { "PozycjeMagazynowe" });
            }
        }
        #endregion
        #region Komendy
        #region UstawieniaKlik
        private ICommand _ustawieniaKlik;
        public ICommand UstawieniaKlik
        {
            get
            {
                if (_ustawieniaKlik == null)
                {
                    // Like the other window commands below, it is created once on first read and
                    // is always executable; it opens the given window type and passes this view
                    // model along.
                    _ustawieniaKlik = new RelayCommand(argument =>
                    {
                        ObslugaOkien.OtwieranieOkna(typeof(Widok.UstawieniaWindow), this);
                    },
                    argument => { return true; });
                }

                return _ustawieniaKlik;
            }
        }
        #endregion
        #region WydajPrzyjmijCommand
        private ICommand _wydajPrzyjmijKlik;
        public ICommand WydajPrzyjmijKlik
        {
            get
            {
                if (_wydajPrzyjmijKlik == null)
                {
                    _wydajPrzyjmijKlik = new RelayCommand(argument =>
                    {
                        ObslugaOkien.OtwieranieOkna(typeof(Widok.WydajPrzyjmijWindow), this);
                    },
                    argument => { return true; });
                }

                return _wydajPrzyjmijKlik;
            }
        }
        #endregion
        #region DodajPozycjeCommand
        private ICommand _dodajPozycjeKlik;
        public ICommand DodajPozycjeKlik
        {
            get
            {
                if (_dodajPozycjeKlik == null)
                {
                    _dodajPozycjeKlik = new RelayCommand(argument =>
                    {
                        ObslugaOkien.OtwieranieOkna(typeof(Widok.DodajPozycjeWindow), this);
                    },
                    argument => { return true; });
                }

                return _dodajPozycjeKlik;
            }
        }
        #endregion
        #region DodajPracownikaCommand
        private ICommand _dodajPracownikaKlik;
        public ICommand DodajPracownikaKlik
        {
            get
            {
                if (_dodajPracownikaKlik == null)
                {
                    _dodajPracownikaKlik = new RelayCommand(argument =>
                    {
                        ObslugaOkien.OtwieranieOkna(typeof(Widok.PracownikWindow), this);
                    },
                    argument => { return true; });
                }

                return _dodajPracownikaKlik;
            }
        }
        #endregion
        #region DostawcyCommand
        private ICommand _dostawcyKlik;
        public ICommand DostawcyKlik
        {
            get
            {
                if (_dostawcyKlik == null)
                {
                    _dostawcyKlik = new RelayCommand(argument =>
                    {
                        ObslugaOkien.OtwieranieOkna(typeof(Widok.DostawcyWindow), this);
                    },
                    argument => { return true; });
                }
                return _dostawcyKlik;
            }
        }
        #endregion

        #region AutomatyczneZamowieniaCommand
        private ICommand _automatyczneZamowieniaKlik;
        public ICommand AutomatyczneZamowieniaKlik
        {
            get
            {
                if (_automatyczneZamowieniaKlik == null)
                {
                    _automatyczneZamowieniaKlik = new RelayCommand(argument =>
                    {
                        ObslugaOkien.OtwieranieOkna(typeof(Widok.AutomatyczneZamowieniaWindow), this);                       
                    },
                    argument => { return true; });
                }
                return _automatyczneZamowieniaKlik;
            }
        }
        #endregion


        #region OdswierzCommand

        private ICommand _odswierzKlik;
        public ICommand OdswierzKlik
        {
            get
            {
                if (_odswierzKlik == null)
                {
                    _odswierzKlik = new RelayCommand(argument =>
                    {
                        // Reruns the search with the current text and announces the new
                        // collection, without changing Szukajka.
                        PozycjeMagazynowe = PozycjaMagazynowa.SzukaniePozycjiMagazynowych(Szukajka);
                        OnPropertyChanged(new string[] { "PozycjeMagazynowe" });
                    },
                    argument => { return true; });
                }
                return _odswierzKlik;
            }
        }
        #endregion

        #region DodajGrupeProduktowCommand

        private ICommand _dodajGrupeProduktowKlik;
        public ICommand DodajGrupeProduktowKlik
        {
            get
            {
                if (_dodajGrupeProduktowKlik == null)
                {
                    _dodajGrupeProduktowKlik = new RelayCommand(argument =>
                    {
                        ObslugaOkien.OtwieranieOkna(typeof(Widok.DodajGrupeProduktowWindow), this);
                    },
                    argument => { return true; });
                }
                return _dodajGrupeProduktowKlik;
            }
        }
        #endregion
        #endregion Komendy
        #region Metody
        /// <summary>
        /// One client shared by every instance for all license requests.
        /// </summary>
        static readonly HttpClient _client = new HttpClient();
        /// <summary>
        /// Encodes the input as ASCII, hashes it with MD5 and returns the 16 hash bytes as 32
        /// uppercase hex digits, two per byte, so a byte 0x0A becomes "0A".
        /// </summary>
        public static string CreateMD5(string input)
        {
            // Use input string to calculate MD5 hash
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hashBytes = md5.ComputeHash(inputBytes);

                // Convert the byte array to hexadecimal string
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// Flow: GET the license; if it fails verification, POST to the same URL and, only when
        /// that answers 200 OK, GET and verify once more. Either failure path shows a message,
        /// waits two seconds and shuts the application down.
        /// </summary>
        private async void OdczytLicencjiSieciowej()
        {
            string url = BudowanieZapytania();
            HttpResponseMessage odczytanaWiadomosc = await OdczytZSerwera(url);
            if (WeryfikacjaLicencji(odczytanaWiadomosc) == false)
            {
                if (await ZapisNaSerwer(url) == true)
                {
                    odczytanaWiadomosc = await OdczytZSerwera(url);

                    if (WeryfikacjaLicencji(odczytanaWiadomosc) == false)
                    {
                        MessageBox.Show("Brak aktualnej licencji.");
                        Thread.Sleep(2000);
                        Application.Current.Shutdown();
                    }
                }
                else
                {
                    MessageBox.Show("Brak aktualnej licencji.");
                    Thread.Sleep(2000);
                    Application.Current.Shutdown();
                }

            }
            // Announces the end date read by the last verification.
            OnPropertyChanged(new string[] { "DataKoncaLicencji" });

        }
        /// <summary>
        /// Returns the GET response; a WebException whose response is 404 yields null, and any
        /// other WebException leaves the blank message created at the start as the result.
        /// </summary>
        private async Task<HttpResponseMessage> OdczytZSerwera(string url)
        {
            HttpResponseMessage odczytanaWiadomosc = new HttpResponseMessage();
            try
            {
                odczytanaWiadomosc = await _client.GetAsync(url);
            }
            catch (WebException ex)
            {
                if (((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
            }
            return odczytanaWiadomosc;
        }

        /// <summary>
        /// Returns true only when the POST, sent without a body, answers 200 OK; every other status
        /// or a WebException gives false.
        /// </summary>
        private async Task<bool> ZapisNaSerwer(string url) {
            HttpResponseMessage odczytanaWiadomosc = new HttpResponseMessage();
            try
            {
                HttpResponseMessage response = await _client.PostAsync(url, null);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
                else { return false; }
            }
            catch (WebException ex)
            {
                if (((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.NotFound)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts only a 200 OK response whose JSON has data_do and sysdate, and compares the
        /// license end date with the server's date, not the local clock. If data_do is one day
        /// before sysdate the result is false; any parse or conversion error is written to the
        /// console and also gives false.
        /// </summary>
        private bool WeryfikacjaLicencji(HttpResponseMessage odczytanaWiadomosc)
        {
            if (odczytanaWiadomosc.StatusCode == HttpStatusCode.OK)
            {
                try
                {
                    // .Result waits synchronously for the body to be read.
                    string contents = odczytanaWiadomosc.Content.ReadAsStringAsync().Result;
                    JObject tekstJSON = JObject.Parse(contents);
                    JToken dataLicencji = tekstJSON["data_do"];
                    JToken dataSerwera = tekstJSON["sysdate"];
                    DataKoncaLicencji = Convert.ToDateTime(dataLicencji);
                    DateTime aktualnaData = Convert.ToDateTime(dataSerwera);

                    // An end date equal to the server date still counts as valid.
                    if (DataKoncaLicencji < aktualnaData)
                    {
                        return false;
                    }
                    OnPropertyChanged(new string[] { "DataKoncaLicencji" });
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the license query URL from a fixed base address plus the id_programu and
        /// klucz_sprzetowy parameters; the hardware key ties the request to this machine.
        /// </summary>
        private static string BudowanieZapytania()
        {
            UriBuilder builder = new UriBuilder("https://license-server.example/ords/uzytkownik/licencje/getlic");
            // Port -1 makes UriBuilder leave the port out of the resulting URL.
            builder.Port = -1;
            // ParseQueryString gives a collection whose ToString joins and URL-encodes the
            // parameters for builder.Query.
            NameValueCollection query = HttpUtility.ParseQueryString(builder.Query);
            query["id_programu"] = "PROGRAM_ID_PLACEHOLDER";
            // Only interfaces that are up count, and their order follows GetAllNetworkInterfaces,
            // so the key depends on which adapter is listed first.
            var macAddresses =
            from nic in NetworkInterface.GetAllNetworkInterfaces()
            where nic.OperationalStatus == OperationalStatus.Up
            select nic.GetPhysicalAddress().ToString();

            // With no active interface FirstOrDefault yields null and Encoding.GetBytes throws
            // ArgumentNullException.
            string kluczSprzetowy = CreateMD5(macAddresses.FirstOrDefault());
            query["klucz_sprzetowy"] = kluczSprzetowy;
            builder.Query = query.ToString();
            return builder.ToString();
        }
        /// <summary>
        /// Subscribed in the constructor to the main window's Closing event.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            Application.Current.Shutdown();
        }

        #endregion Metody
    }
}
