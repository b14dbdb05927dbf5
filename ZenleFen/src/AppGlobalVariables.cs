/*
 * Holds shared static styling values and message text for the app. It keeps Xamarin.Forms colors
 * parsed from hex strings, hex strings kept as plain text, font names and two user-facing error
 * messages.
 */
using ZenleFen.Utils;
using Xamarin.Forms;

namespace ZenleFen
{
    [ExcludeFromCodeCoverage]
    public class AppGlobalVariables
    {
        public static string fontFamilyReg = string.Empty;
        /// <summary>
        /// Each Color field is built from its hex string when the class is first initialized. The
        /// fields are not readonly, so assigning one anywhere changes the value every later reader
        /// sees.
        /// </summary>
        public static Color orange = Color.FromHex("#F78F1E");
        public static Color red = Color.FromHex("#FF0000");
        public static Color black = Color.FromHex("#000000");
        public static Color white = Color.FromHex("#FFFFFF");
        public static Color gray = Color.FromHex("#6C6C6C");
        public static Color lightGray = Color.FromHex("#8C8C8C");
        public static Color fBColor = Color.FromHex("#3B5998");
        public static Color linkedinColor = Color.FromHex("#0077B5");
        public static Color transparent = Color.Transparent;
        public static Color AppRed = Color.FromHex("#CE1126");
        /// <summary>
        /// These border colors stay as raw hex strings rather than parsed Color values.
        /// </summary>
        public static string custompickerBorderColor = "#9B9B9B";
        public static string entryBorderColor = "#6C6C6C";
        public static string entryBorderErrorColor = "#CE1126";
        public static string entrynonBorderColor = "#FFFFFF";
        public static Color droidAlertBtnText = Color.FromHex("#008F7D");
        public static Color droidAlertBtnBg = Color.FromHex("#E1E1E1");
        public static Color droidAlertBg = Color.FromHex("#F0F0F0");
        public static Color alertText = Color.FromHex("#000000");
        public static Color iOSAlertBtnText = Color.FromHex("#1316FF");
        public static Color iOSAlertBg = Color.FromHex("#F9F9F9");
        public static Color underLineColor = Color.FromHex("#999999");

        public static string fontHelveticaReg = "HelveticaReg";

        public static string netWorkMsg = "Please check your network access";
        public static string annonymousMessage = "Server error please try again";

        public static string buttonNextColor = "#CE1126";
        

        /// <summary>
        /// An instance adds nothing, since every member of this class is static.
        /// </summary>
        public AppGlobalVariables()
        {
        }
    }
}
