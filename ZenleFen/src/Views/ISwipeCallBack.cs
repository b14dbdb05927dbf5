using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Provides callback service after swipping.
    /// </summary>
    public interface ISwipeCallBack
    {
        /// <summary>
        /// Is called on left swijpe.
        /// </summary>
        /// <param name="view"></param>
        void onLeftSwipe(View view);
    }
}
