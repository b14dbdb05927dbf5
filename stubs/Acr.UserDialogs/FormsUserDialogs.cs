// Stand-in for Acr.UserDialogs' dialogs (package not served here): dialogs open as Forms page dialogs; loading and toasts are state a host prints.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class FormsUserDialogs : IUserDialogs
    {
        private ProgressDialog loading;

        /// <summary>The title of the loading indicator on screen; null when none is shown.</summary>
        public string LoadingTitle => loading != null && loading.IsShowing ? loading.Title ?? string.Empty : null;

        /// <summary>The text of the last toast; null once it is dismissed.</summary>
        public string LastToast { get; private set; }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            Loading(title, null, null, true, maskType);
        }

        public void HideLoading()
        {
            loading?.Hide();
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            // One indicator at a time: a new one takes the place of the one on screen.
            loading?.Hide();
            loading = new ProgressDialog { Title = title };
            if (show)
                loading.Show();
            return loading;
        }

        public IDisposable Alert(AlertConfig config)
        {
            var closed = new Closer();
            Answer(ShowAlert(config.Title, config.Message, config.OkText, null), closed, ok => config.OnAction?.Invoke());
            return closed;
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? "Ok" });
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            return ShowAlert(title, message, okText ?? "Ok", null);
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            var closed = new Closer();
            Answer(ShowAlert(config.Title, config.Message, config.OkText, config.CancelText), closed, ok => config.OnAction?.Invoke(ok));
            return closed;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            return ShowAlert(title, message, okText ?? "Ok", cancelText ?? "Cancel");
        }

        public IDisposable ActionSheet(ActionSheetConfig config)
        {
            var closed = new Closer();
            var buttons = config.Options.Select(o => o.Text).ToArray();
            var shown = Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayActionSheet(config.Title, config.Cancel?.Text, config.Destructive?.Text, buttons));
            // The pressed text names the option; the cancel and destructive buttons are options too.
            Answer(shown, closed, pressed => new[] { config.Cancel, config.Destructive }.Concat(config.Options)
                .FirstOrDefault(o => o != null && o.Text == pressed)?.Action?.Invoke());
            return closed;
        }

        public Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default)
        {
            return PromptAsync(new PromptConfig
            {
                Message = message,
                Title = title,
                OkText = okText ?? "Ok",
                CancelText = cancelText ?? "Cancel",
                Placeholder = placeholder,
                InputType = inputType
            });
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var keyboard = config.InputType == InputType.Email ? Keyboard.Email
                : config.InputType == InputType.Number ? Keyboard.Numeric
                : Keyboard.Default;
            // Forms answers null when the cancel button is pressed.
            var text = await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayPromptAsync(
                config.Title, config.Message, config.OkText, config.CancelText, config.Placeholder, -1, keyboard, config.Text ?? string.Empty));
            var result = new PromptResult(text != null, text ?? string.Empty);
            config.OnAction?.Invoke(result);
            return result;
        }

        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            LastToast = title;
            var toast = new Closer(() => { if (LastToast == title) LastToast = null; });
            Device.StartTimer(dismissTimer ?? TimeSpan.FromSeconds(3), () =>
            {
                toast.Dispose();
                return false;
            });
            return toast;
        }

        /// <summary>Hands the answer on where the dialog was answered, unless the dialog was disposed first.</summary>
        private static async void Answer<T>(Task<T> shown, Closer closed, Action<T> onAnswer)
        {
            var answer = await shown;
            if (!closed.IsDisposed)
                onAnswer(answer);
        }

        private static Task<bool> ShowAlert(string title, string message, string okText, string cancelText)
        {
            // With no cancel text Forms shows a single button and the answer is always "pressed".
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                if (cancelText == null)
                {
                    await Application.Current.MainPage.DisplayAlert(title, message, okText);
                    return true;
                }
                return await Application.Current.MainPage.DisplayAlert(title, message, okText, cancelText);
            });
        }

        private class ProgressDialog : IProgressDialog
        {
            public string Title { get; set; }

            public bool IsShowing { get; private set; }

            public void Show() => IsShowing = true;

            public void Hide() => IsShowing = false;

            public void Dispose() => Hide();
        }

        /// <summary>Disposing a shown dialog drops its callback; Forms cannot take a dialog off screen.</summary>
        private class Closer : IDisposable
        {
            private readonly Action onDispose;

            public Closer(Action onDispose = null)
            {
                this.onDispose = onDispose;
            }

            public bool IsDisposed { get; private set; }

            public void Dispose()
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                onDispose?.Invoke();
            }
        }
    }
}
