using System.Collections.Generic;
using Newtonsoft.Json;
using ZXing.OneD;

namespace ZenleFen.ServiceModels
{
    /// <summary>
    /// Lowercase member names match the JSON keys of the vision text-recognition reply as they
    /// stand, so Newtonsoft.Json binds them without attributes.
    /// </summary>
    public class Vertex5
    {
        public int x { get; set; }
        public int y { get; set; }
    }
    public class BoundingBox4
    {
        public List<Vertex5> vertices { get; set; }
    }

    public class Word
    {
        public Property2 property { get; set; }
        public BoundingBox3 boundingBox { get; set; }
        public List<Symbol> symbols { get; set; }
        public double confidence { get; set; }
    }

    /// <summary>
    /// One recognised character; the app reads only the whole text, so no member is kept.
    /// </summary>
    public class Symbol
    {
    }

    public class Paragraph
    {
        public BoundingBox2 boundingBox { get; set; }
        public List<Word> words { get; set; }
        public double confidence { get; set; }
    }
    public class FullTextAnnotation
    {
        public List<Page> pages { get; set; }
        public string text { get; set; }

        /// <summary>
        /// One page of the recognised layout; the app reads only text. Nested so that the name
        /// does not clash with Xamarin.Forms.Page where both namespaces are imported.
        /// </summary>
        public class Page
        {
        }
    }
    public class Respons
    {
        public List<TextAnnotation> textAnnotations { get; set; }
        public FullTextAnnotation fullTextAnnotation { get; set; }
    }

    /// <summary>
    /// content carries the image as a base64 string inside the request body.
    /// </summary>
    public class Image
    {
        public string content { get; set; }
    }
    public class Feature
    {
        /// <summary>
        /// type names the recognition feature; maxResults caps how many results the service returns
        /// for it.
        /// </summary>
        public string type { get; set; }
        public int maxResults { get; set; }
    }
    public class Request
    {
        public Image image { get; set; }
        public List<Feature> features { get; set; }
    }
    /// <summary>
    /// Root of the text-recognition request; requests is a list, so one call can carry several
    /// images.
    /// </summary>
    public class RequestGoogleVision
    {
        public List<Request> requests { get; set; }
    }
}
