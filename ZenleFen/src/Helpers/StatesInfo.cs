/*
 * A shared, fixed table pairs each of the 50 US states and the District of Columbia (51 entries)
 * with its two-letter postal code, in alphabetical order of the full name. StatesList projects
 * only the names, in the same order, so a name picked from it can be matched back to its code by
 * searching StatesKeyValuePairs for that key. Neither property has a setter, so callers reach the
 * same list object through Instance unless they build their own StatesInfo.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenleFen.Helpers
{
    /// <summary>
    /// The US states by full name (as shown and as the geocoder returns them) with their postal
    /// codes (as sent with a fuel receipt).
    /// </summary>
    public class StatesInfo
    {
        /// <summary>
        /// Created once when the type is first used and shared by all callers; the constructor
        /// stays public, so any other instance gets its own separate copy of the list.
        /// </summary>
        public static StatesInfo Instance { get; } = new StatesInfo();

        /// <summary>
        /// The list is typed as IEnumerable, so a name-to-code lookup is a linear scan; for
        /// example, finding "Texas" compares 44 keys before it matches. A name is found only if it
        /// matches a key exactly as spelled here under the comparison the caller uses, such as
        /// "District of Columbia" with that capitalisation.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> StatesKeyValuePairs { get; } = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("Alabama", "AL"),
            new KeyValuePair<string, string>("Alaska", "AK"),
            new KeyValuePair<string, string>("Arizona", "AZ"),
            new KeyValuePair<string, string>("Arkansas", "AR"),
            new KeyValuePair<string, string>("California", "CA"),
            new KeyValuePair<string, string>("Colorado", "CO"),
            new KeyValuePair<string, string>("Connecticut", "CT"),
            new KeyValuePair<string, string>("Delaware", "DE"),
            new KeyValuePair<string, string>("District of Columbia", "DC"),
            new KeyValuePair<string, string>("Florida", "FL"),
            new KeyValuePair<string, string>("Georgia", "GA"),
            new KeyValuePair<string, string>("Hawaii", "HI"),
            new KeyValuePair<string, string>("Idaho", "ID"),
            new KeyValuePair<string, string>("Illinois", "IL"),
            new KeyValuePair<string, string>("Indiana", "IN"),
            new KeyValuePair<string, string>("Iowa", "IA"),
            new KeyValuePair<string, string>("Kansas", "KS"),
            new KeyValuePair<string, string>("Kentucky", "KY"),
            new KeyValuePair<string, string>("Louisiana", "LA"),
            new KeyValuePair<string, string>("Maine", "ME"),
            new KeyValuePair<string, string>("Maryland", "MD"),
            new KeyValuePair<string, string>("Massachusetts", "MA"),
            new KeyValuePair<string, string>("Michigan", "MI"),
            new KeyValuePair<string, string>("Minnesota", "MN"),
            new KeyValuePair<string, string>("Mississippi", "MS"),
            new KeyValuePair<string, string>("Missouri", "MO"),
            new KeyValuePair<string, string>("Montana", "MT"),
            new KeyValuePair<string, string>("Nebraska", "NE"),
            new KeyValuePair<string, string>("Nevada", "NV"),
            new KeyValuePair<string, string>("New Hampshire", "NH"),
            new KeyValuePair<string, string>("New Jersey", "NJ"),
            new KeyValuePair<string, string>("New Mexico", "NM"),
            new KeyValuePair<string, string>("New York", "NY"),
            new KeyValuePair<string, string>("North Carolina", "NC"),
            new KeyValuePair<string, string>("North Dakota", "ND"),
            new KeyValuePair<string, string>("Ohio", "OH"),
            new KeyValuePair<string, string>("Oklahoma", "OK"),
            new KeyValuePair<string, string>("Oregon", "OR"),
            new KeyValuePair<string, string>("Pennsylvania", "PA"),
            new KeyValuePair<string, string>("Rhode Island", "RI"),
            new KeyValuePair<string, string>("South Carolina", "SC"),
            new KeyValuePair<string, string>("South Dakota", "SD"),
            new KeyValuePair<string, string>("Tennessee", "TN"),
            new KeyValuePair<string, string>("Texas", "TX"),
            new KeyValuePair<string, string>("Utah", "UT"),
            new KeyValuePair<string, string>("Vermont", "VT"),
            new KeyValuePair<string, string>("Virginia", "VA"),
            new KeyValuePair<string, string>("Washington", "WA"),
            new KeyValuePair<string, string>("West Virginia", "WV"),
            new KeyValuePair<string, string>("Wisconsin", "WI"),
            new KeyValuePair<string, string>("Wyoming", "WY"),
        };

        /// <summary>
        /// A deferred Select over the table, rebuilt on each read and enumerated fresh each time;
        /// the position of a name in StatesList equals the position of its pair in
        /// StatesKeyValuePairs.
        /// </summary>
        public IEnumerable<string> StatesList => StatesKeyValuePairs.Select(state => state.Key);
    }
}
