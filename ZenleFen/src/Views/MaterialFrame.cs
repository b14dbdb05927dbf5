using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Frame that the platform renderer draws with a white rounded background.
    /// </summary>
    public class MaterialFrame : Frame
    {
    }
}
