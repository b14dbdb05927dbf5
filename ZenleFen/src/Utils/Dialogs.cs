/*
 * Forwards each IDialog call to the UserDialogs singleton. The async forms hand back the library's
 * task and finish when the user answers, while the void forms return at once and report the answer
 * through a callback, if one is given.
 */
using System;
using System.Threading.Tasks;

using Acr.UserDialogs;

using ZenleFen.Interfaces;

namespace ZenleFen.Utils
{
    /// <summary>
    /// IDialog over Acr.UserDialogs. The indicator is the library's loading dialog; it stays open
    /// until HideIndicator.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Dialogs : IDialog
    {
        /// <summary>
        /// No caller passes a cancel action, so the indicator is the plain loading dialog.
        /// </summary>
        public void ShowIndicator(string title = null, Action onCancel = null, string cancelText = "Cancel")
        {
            UserDialogs.Instance.ShowLoading(title);
        }

        public void HideIndicator()
        {
            UserDialogs.Instance.HideLoading();
        }

        public void UpdateIndicator(string title)
        {
            // Puts the new title up through another ShowLoading call instead of editing the open
            // dialog.
            UserDialogs.Instance.ShowLoading(title);
        }

        public void Alert(string message, string title, string okText)
        {
            UserDialogs.Instance.Alert(message, title, okText);
        }

        /// <summary>
        /// Shows the same dialog as ConfirmAsync, but takes title before message and swaps them
        /// when passing them on, so callers must match this order.
        /// </summary>
        public Task<bool> Alert(string title, string message, string okText, string cancelText)
        {
            return UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }

        public void Alert(AlertConfig config)
        {
            UserDialogs.Instance.Alert(config);
        }

        public void Confirm(string message, string title, string okText, string cancelText, Action<bool> onOkAction)
        {
            // Returns before the user answers; onOkAction receives true for OK and false for
            // cancel.
            UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Message = message,
                Title = title,
                OkText = okText,
                CancelText = cancelText,
                OnAction = onOkAction
            });
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            return UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }

        public void Alert(string message, string title, string okText, Action onOkAction)
        {
            // Returns at once; onOkAction runs only after the user taps OK.
            UserDialogs.Instance.Alert(new AlertConfig
            {
                Message = message,
                Title = title,
                OkText = okText,
                OnAction = onOkAction
            });
        }

        public void ActionSheetAlert(ActionSheetConfig config)
        {
            UserDialogs.Instance.ActionSheet(config);
        }

        public Task<PromptResult> PromptAsync(string title, string placeholderText, string cancelText, string okText)
        {
            // The result carries whether OK was pressed and the text entered, so callers should
            // check Ok before using the text.
            return UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                Title = title,
                Placeholder = placeholderText,
                CancelText = cancelText,
                OkText = okText
            });
        }
    }
}
