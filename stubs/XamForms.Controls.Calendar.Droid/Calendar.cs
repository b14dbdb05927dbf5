// Stand-in for XamForms.Controls.Calendar's Android assembly, which is not served here: the calendar stand-in is made of Forms buttons, so there is no renderer to register.
namespace XamForms.Controls.Droid
{
    public static class Calendar
    {
        public static void Init()
        {
        }
    }
}
