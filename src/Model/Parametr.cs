namespace Magazyn.Model
{
    /// <summary>
    /// A named value for an SQL statement; the name may be given with or without "@".
    /// </summary>
    public class Parametr
    {
        public string Nazwa { get; set; }
        public string Wartosc { get; set; }

        public Parametr(string nazwa, string wartosc)
        {
            Nazwa = nazwa;
            Wartosc = wartosc;
        }
    }
}
