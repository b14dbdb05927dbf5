/*
 * Deserialization shapes for an OCR JSON reply. The root holds a responses list; text annotations
 * carry the recognised text, its locale and a bounding polygon of integer vertices, while the
 * numbered bounding-box, vertex, language and property types describe further layout detail.
 */
using System.Collections.Generic;

namespace ZenleFen.ServiceModels
{
    public class JsonOCRResponses
    {
        public List<Respons> responses { get; set; }
    }
    public class Vertex
    {
        public int x { get; set; }
        public int y { get; set; }
    }

    public class BoundingPoly
    {
        public List<Vertex> vertices { get; set; }
    }

    public class TextAnnotation
    {
        public string locale { get; set; }
        public string description { get; set; }
        public BoundingPoly boundingPoly { get; set; }
    }

    public class DetectedLanguage
    {
        public string languageCode { get; set; }
        /// <summary>
        /// Confidence is a double, unlike the numbered language types, which carry only a language
        /// code.
        /// </summary>
        public double confidence { get; set; }
    }

    public class Property
    {
        public List<DetectedLanguage> detectedLanguages { get; set; }
    }

    /// <summary>
    /// Vertex2, Vertex3 and Vertex4 repeat Vertex's x and y as distinct types, so each bounding-box
    /// class needs its own vertex type and values do not pass between them without copying.
    /// </summary>
    public class Vertex2
    {
        public int x { get; set; }
        public int y { get; set; }
    }

    public class BoundingBox
    {
        public List<Vertex2> vertices { get; set; }
    }

    public class Vertex3
    {
        public int x { get; set; }
        public int y { get; set; }
    }

    public class BoundingBox2
    {
        public List<Vertex3> vertices { get; set; }
    }

    public class DetectedLanguage2
    {
        public string languageCode { get; set; }
    }

    public class Property2
    {
        public List<DetectedLanguage2> detectedLanguages { get; set; }
    }

    public class Vertex4
    {
        public int x { get; set; }
        public int y { get; set; }
    }

    public class BoundingBox3
    {
        public List<Vertex4> vertices { get; set; }
    }

    public class DetectedLanguage3
    {
        public string languageCode { get; set; }
    }

    public class DetectedBreak
    {
        public string type { get; set; }
    }

    public class Property3
    {
        public List<DetectedLanguage3> detectedLanguages { get; set; }
        public DetectedBreak detectedBreak { get; set; }
    }
}
