namespace PhoenixDLL.RegistryConfiguration
{
    /// <summary>
    /// Programmes de la suite qui ont une clé dans la base de registre
    /// </summary>
    public enum PhoenixSuite
    {
        None,
        PhoenixDBFiller
    }
}
