namespace Magazyn.Model
{
    /// <summary>
    /// Database types the settings screen offers.
    /// </summary>
    public enum TypSQL
    {
        MySQL
    }
}
