// Stand-in for CarouselView.FormsPlugin's Android assembly, which is not served here: ZenleFen shows no plugin carousel, so there is nothing to register.
namespace CarouselView.FormsPlugin.Droid
{
    public class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}
