namespace Magazyn.Model
{
    /// <summary>
    /// How often a supplier is ordered from automatically; stored as its number.
    /// </summary>
    public enum Czestotliwosc
    {
        brak,
        tydzien,
        miesiac
    }
}
