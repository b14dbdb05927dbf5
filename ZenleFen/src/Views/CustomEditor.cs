using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Editor that the platform renderer draws with a thin black border, rounder when
    /// HasRoundedCorner is set.
    /// </summary>
    public class CustomEditor : Editor
    {
        public bool HasRoundedCorner { get; set; }
    }
}
