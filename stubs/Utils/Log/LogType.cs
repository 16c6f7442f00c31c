// Stand-in for the maker's Utils library (see README).
namespace Utils.Log
{
    /// <summary>
    /// Gravité d'une ligne du journal
    /// </summary>
    public enum LogType
    {
        Critical
    }
}
