namespace ZenleFen.Models.Enums
{
    /// <summary>
    /// The backend environments, numbered as ResourceFile.CurrentEnvironment holds them.
    /// </summary>
    public enum Environment
    {
        Dev, QA, Prod, Demo
    }
}
