namespace Magazyn.Model
{
    /// <summary>
    /// Weekday of a weekly order; stored as its name.
    /// </summary>
    public enum DzienTygodnia
    {
        Poniedziałek,
        Wtorek,
        Środa,
        Czwartek,
        Piątek,
        Sobota,
        Niedziela
    }
}
