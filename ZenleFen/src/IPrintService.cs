using System.IO;

namespace ZenleFen
{
    /// <summary>
    /// The stream must stay open until Print returns.
    /// </summary>
    public interface IPrintService
    {
        /// <summary>
        /// Print the vehicle pdf report
        /// </summary>
        /// <param name="inputStream">Input stream of PDF</param>
        /// <param name="fileName">Filename</param>
        void Print(Stream inputStream, string fileName);
    }
}
