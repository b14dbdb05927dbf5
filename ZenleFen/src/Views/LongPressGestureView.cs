/*
 * A stack layout exposing a LongPressed event with no recognizer of its own. Outside code raises
 * it through InvokeLongPressedEvent, which discards any exception thrown during the call.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public class LongPressGestureView : StackLayout
    {
        public delegate void LongPress(object sender,EventArgs e);
        public event LongPress LongPressed;
        public void InvokeLongPressedEvent(EventArgs e)
        {
            try
            {
                this.LongPressed(this, e);
            }
            catch (Exception)
            {

            }
        }

        public LongPressGestureView()
        {

        }    

    }
}
