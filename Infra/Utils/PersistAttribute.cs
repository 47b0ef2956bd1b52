using System;

namespace Infra.Utils
{
    /// <summary>
    /// Names the database column a property is stored in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PersistAttribute : Attribute
    {
        public string Field { get; set; }
    }
}
