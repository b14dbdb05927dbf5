namespace ZenleFen
{
    /// <summary>
    /// The screen as MainActivity measured it (BaseContentPage.screenWidth/screenHeight).
    /// </summary>
    public class AppUserInterface
    {
        public double ScreenWidth => BaseContentPage.screenWidth;
    }
}
