using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// Attached property that lets a binding supply an element's AutomationId, e.g. a per-row id
    /// in a list template. Xamarin.Forms takes an AutomationId only once, so the first non-null
    /// value stays.
    /// </summary>
    public static class AutomationBinding
    {
        public static readonly BindableProperty AutomationIdProperty =
            BindableProperty.CreateAttached("AutomationId", typeof(string), typeof(AutomationBinding), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (((Element)bindable).AutomationId == null)
                        ((Element)bindable).AutomationId = (string)newValue;
                });

        public static string GetAutomationId(BindableObject bindable)
        {
            return (string)bindable.GetValue(AutomationIdProperty);
        }

        public static void SetAutomationId(BindableObject bindable, string value)
        {
            bindable.SetValue(AutomationIdProperty, value);
        }
    }
}
