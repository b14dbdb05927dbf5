using System;
using System.Threading.Tasks;

using Acr.UserDialogs;

namespace ZenleFen.Interfaces
{
    /// <summary>
    /// Wrapper over Acr.UserDialogs. Show and hide the indicator in pairs.
    /// </summary>
    public interface IDialog
    {
        void ShowIndicator(string title = null, Action onCancel = null, string cancelText = "Cancel");

        void HideIndicator();

        void UpdateIndicator(string title);

        void Alert(string message, string title, string okText);

        /// <summary>
        /// Note the argument order: title comes before message here, unlike the other overloads.
        /// </summary>
        Task<bool> Alert(string title, string message, string okText, string cancelText);

        /// <summary>
        /// Alert or fully customizable dialog
        /// </summary>
        void Alert(AlertConfig config);

        /// <summary>
        /// Alert Confirmation with event
        /// </summary>
        /// <param name="message">Message body</param>
        /// <param name="title">Alert title</param>
        /// <param name="okText">Confirmation text</param>
        /// <param name="onOkAction">Action to execute on confirmation</param>
        void Confirm(string message, string title, string okText, string cancelText, Action<bool> onOkAction);

        /// <summary>
        /// Returns true when the user chooses okText.
        /// </summary>
        Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText);

        /// <summary>
        /// Alert Confirmation with action
        /// </summary>
        /// <param name="message">Message body</param>
        /// <param name="title">Alert title</param>
        /// <param name="okText">Confirmation text</param>
        /// <param name="onOkAction">Action to execute on confirmation</param>
        void Alert(string message, string title, string okText, Action onOkAction);

        /// <summary>
        /// Shows a list of choices built from the config.
        /// </summary>
        void ActionSheetAlert(ActionSheetConfig config);

        /// <summary>
        /// The result reports both the entered text and whether the user confirmed.
        /// </summary>
        Task<PromptResult> PromptAsync(string title, string placeholderText, string cancelText, string okText);
    }
}
