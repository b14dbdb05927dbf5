/*
 * Declares image resizing from a file path and a quality value into a byte array.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
namespace ZenleFen
{
    public interface IImageHelper
    {
        Task<byte[]> ResizeImage(string path, int quality);
    }
}
