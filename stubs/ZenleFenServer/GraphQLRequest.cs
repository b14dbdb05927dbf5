// Stand-in for the ZenleFen backend web APIs, which can't be reached from here: reads a posted GraphQL document (operation name, arguments, variables); no GraphQL engine.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static ZenleFenServer.Store;

namespace ZenleFenServer
{
    /// <summary>
    /// A posted GraphQL request: the first operation's name, its root field, the arguments written
    /// into the document (as name:"value" pairs, in order) and the posted variables.
    /// </summary>
    class GraphQLRequest
    {
        public string Document = "";
        public string Operation;
        public string RootField;
        public JsonObject Variables = new JsonObject();
        /// <summary>Every name: value argument in the document, in document order.</summary>
        public List<(string Name, string Value)> Arguments = new List<(string, string)>();
        /// <summary>The values of the root field's own arguments (all arguments when it has none).</summary>
        public List<string> Positional = new List<string>();

        static readonly Regex ArgumentPattern = new Regex(
            @"(?<![\w$])([A-Za-z_]\w*)\s*:\s*(""(?:[^""\\]|\\.)*""|\[[^\]]*\]|\$\w+|-?\d+(?:\.\d+)?\b|true\b|false\b|null\b|[A-Z][A-Z0-9_]*\b)");

        public static GraphQLRequest Parse(JsonNode body)
        {
            var request = new GraphQLRequest();
            request.Document = Str(body?["query"]) ?? "";
            request.Variables = body?["variables"] as JsonObject ?? new JsonObject();
            var doc = request.Document;
            var head = Regex.Match(doc, @"^\s*(?:query|mutation)\s+(\w+)");
            request.Operation = head.Success ? head.Groups[1].Value : null;

            foreach (Match m in ArgumentPattern.Matches(doc))
                if (!m.Groups[2].Value.StartsWith("$"))
                    request.Arguments.Add((m.Groups[1].Value, Unquote(m.Groups[2].Value)));

            var open = IndexOutsideStrings(doc, '{', 0);
            if (open >= 0)
            {
                var root = Regex.Match(doc.Substring(open + 1), @"^\s*(?:\w+\s*:\s*)?(\w+)\s*(\()?");
                if (root.Success)
                {
                    request.RootField = root.Groups[1].Value;
                    if (root.Groups[2].Success)
                    {
                        var start = open + 1 + root.Groups[2].Index;
                        var end = IndexOutsideStrings(doc, ')', start);
                        var inner = doc.Substring(start + 1, (end < 0 ? doc.Length : end) - start - 1);
                        foreach (Match m in ArgumentPattern.Matches(inner))
                            if (!m.Groups[2].Value.StartsWith("$"))
                                request.Positional.Add(Unquote(m.Groups[2].Value));
                    }
                }
            }
            if (request.Positional.Count == 0)
                request.Positional = request.Arguments.Select(a => a.Value).ToList();
            return request;
        }

        /// <summary>The first argument with one of the names, else the root field's argument at position.</summary>
        public string Arg(int position, params string[] names)
        {
            foreach (var name in names)
                foreach (var a in Arguments)
                    if (string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase))
                        return a.Value;
            return position >= 0 && position < Positional.Count ? Positional[position] : null;
        }

        public JsonObject Customer => Variables["customer"] as JsonObject ?? new JsonObject();

        /// <summary>Whether the document asks for the field (word match).</summary>
        public bool Asks(string field) => Regex.IsMatch(Document, @"\b" + field + @"\b");

        static string Unquote(string value)
        {
            if (value.Length >= 2 && value[0] == '"')
                return Regex.Replace(value.Substring(1, value.Length - 2), @"\\(.)", "$1");
            return value == "null" ? null : value;
        }

        static int IndexOutsideStrings(string text, char wanted, int from)
        {
            var inString = false;
            for (var i = from; i < text.Length; i++)
            {
                var c = text[i];
                if (inString)
                {
                    if (c == '\\')
                        i++;
                    else if (c == '"')
                        inString = false;
                }
                else if (c == '"')
                    inString = true;
                else if (c == wanted)
                    return i;
            }
            return -1;
        }
    }
}
