/*
 * Declares the handler signature that receives a sender and RepeaterViewItemAddedEventArgs.
 */
namespace ZenleFen.CustomControls
{
    public delegate void RepeaterViewItemAddedEventHandler(object sender, RepeaterViewItemAddedEventArgs args);

}
