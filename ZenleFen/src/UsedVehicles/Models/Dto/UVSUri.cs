/*
 * Describes an item by database name, path, language, version number and item id.
 */
using Newtonsoft.Json;
using System;

namespace ZenleFen.UsedVehicles.Models.Dto
{
    public class Language
    {
        public string Name { get; set; }
    }

    public class Version
    {
        public int Number { get; set; }
    }

    public class UVSUri
    {
        public string DatabaseName { get; set; }
        public string Path { get; set; }
        public Language Language { get; set; }
        /// <summary>
        /// Resolves to the Version class declared above, not System.Version, because types in the
        /// enclosing namespace take precedence over using directives.
        /// </summary>
        public Version Version { get; set; }
        public string ItemID { get; set; }
       
    }

   
}
