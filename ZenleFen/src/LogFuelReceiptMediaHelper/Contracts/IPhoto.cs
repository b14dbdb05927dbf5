/*
 * Describes a photo by name without extension, extension, content type, file path and a readable
 * stream.
 */
using System.IO;

namespace ZenleFen.LogFuelReceiptMediaHelper.Contracts
{
    public interface IPhoto
    {
        string NameWithoutExtension { get; }

        string Extension { get; }

        string ContentType { get; }

        string Path { get; }

        Stream Stream { get; }
    }
}
