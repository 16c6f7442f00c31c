namespace PhoenixDLL.Class
{
    /// <summary>
    /// Sexe d'un patient
    /// </summary>
    public enum PhysicalGender
    {
        Male,
        Female
    }
}
