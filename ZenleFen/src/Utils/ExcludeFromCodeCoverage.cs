using System;

namespace ZenleFen.Utils
{
    /// <summary>
    /// Marks code that the coverage report leaves out. It may be repeated, as on the pieces of a
    /// partial class.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ExcludeFromCodeCoverage : Attribute
    {
    }
}
