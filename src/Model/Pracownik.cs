namespace Magazyn.Model
{
    /// <summary>
    /// Employee of the store; Status is true while he or she works there.
    /// </summary>
    public class Pracownik
    {
        public int Id { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public bool Status { get; set; }
    }
}
