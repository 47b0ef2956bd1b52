using System;

namespace Infra.Utils
{
    /// <summary>
    /// Marks a property that an update writes back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AtualizavelAttribute : Attribute
    {
    }
}
