using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Body of a GraphQL call: the query text and its variables, serialised as
    /// {"query":...,"variables":{...}}.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GraphQLRequest
    {
        public string query { get; set; }
        public Variables variables { get; set; }
    }
}
