/*
 * Holds a photo's name, extension, content type, file path and stream as read-only values set once
 * in the constructor. Every argument is optional: the strings default to empty and the stream to
 * null.
 */
using System.IO;
using ZenleFen.LogFuelReceiptMediaHelper.Contracts;

namespace ZenleFen.LogFuelReceiptMediaHelper
{
    public class PhotoMedia : IPhoto
    {
        public string NameWithoutExtension { get; }

        public string Extension { get; }

        public string ContentType { get; }

        public string Path { get; }

        public Stream Stream { get; }

        public PhotoMedia(string nameWithoutExtension = "",
                          string extension = "",
                          string contentType = "",
                          string path = "",
                          Stream stream = null)
        {
            NameWithoutExtension = nameWithoutExtension;
            Extension = extension;
            ContentType = contentType;
            Path = path;
            Stream = stream;
        }
    }
}
