using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class FilterDTO
    {
        /// <summary>Caption/value pairs describing the active filter (none by default).</summary>
        public virtual Dictionary<string, string> Descriptions() => new Dictionary<string, string>();
    }
}
