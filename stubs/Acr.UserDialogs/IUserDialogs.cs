// Stand-in for Acr.UserDialogs' IUserDialogs (package not served here): alerts, confirms, action sheets, prompts, loading and toasts.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// This stub has fewer members than the library's IUserDialogs, which also offers
    /// ActionSheetAsync, DatePromptAsync, TimePromptAsync and LoginAsync.
    /// </summary>
    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();

        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);

        IDisposable Alert(AlertConfig config);

        IDisposable Alert(string message, string title = null, string okText = null);

        Task AlertAsync(string message, string title = null, string okText = null);

        IDisposable Confirm(ConfirmConfig config);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        IDisposable ActionSheet(ActionSheetConfig config);

        Task<PromptResult> PromptAsync(PromptConfig config);

        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default);

        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
    }
}
