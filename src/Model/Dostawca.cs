/*
 * Plain data holder for a supplier, with contact data beside the settings of its automatic orders.
 */
namespace Magazyn.Model
{
    /// <summary>
    /// Supplier with its automatic-order schedule.
    /// </summary>
    public class Dostawca
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public string SkroconaNazwa { get; set; }
        public string Adres { get; set; }
        public string Tagi { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Kept as text; the DzienTygodnia enum says a weekday is stored by its name.
        /// </summary>
        public string DzienZamowienia { get; set; }
        public Czestotliwosc CzestotliwoscZamawiania { get; set; }
        public bool ZamawiacAutomatycznie { get; set; }
    }
}
