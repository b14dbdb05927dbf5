// Stand-in for Acr.UserDialogs' dialog settings and results (package not served here): what a dialog shows and what it returns.
using System;
using System.Collections.Generic;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    /// <summary>
    /// This stub has only four input types; the library's InputType also has others, such as Name,
    /// Phone, Url and DecimalNumber.
    /// </summary>
    public enum InputType
    {
        Default,
        Email,
        Number,
        Password
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        /// <summary>Runs once the alert is closed.</summary>
        public Action OnAction { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        /// <summary>Gets true when OkText was pressed.</summary>
        public Action<bool> OnAction { get; set; }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null)
        {
            Text = text;
            Action = action;
        }

        public string Text { get; set; }
        public Action Action { get; set; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public ActionSheetOption Cancel { get; set; }
        public ActionSheetOption Destructive { get; set; }
        public IList<ActionSheetOption> Options { get; set; } = new List<ActionSheetOption>();

        public ActionSheetConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        /// <summary>
        /// Options here take only text and an action; the library's Add also takes an icon.
        /// </summary>
        public ActionSheetConfig Add(string text, Action action = null)
        {
            Options.Add(new ActionSheetOption(text, action));
            return this;
        }

        public ActionSheetConfig SetCancel(string text, Action action = null)
        {
            Cancel = new ActionSheetOption(text, action);
            return this;
        }

        public ActionSheetConfig SetDestructive(string text, Action action = null)
        {
            Destructive = new ActionSheetOption(text, action);
            return this;
        }
    }

    /// <summary>
    /// Unlike the library's PromptConfig, this stub has no MaxLength or OnTextChanged.
    /// </summary>
    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public string Placeholder { get; set; }
        /// <summary>The text the entry starts with.</summary>
        public string Text { get; set; }
        public InputType InputType { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        /// <summary>True when OkText was pressed.</summary>
        public bool Ok { get; }

        public string Text { get; }
    }
}
