using System;
using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A day with free service slots.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ServiceDay
    {
        public DateTime Date { get; set; }
        public List<string> ServiceSlots { get; set; }
    }
}
