/*
 * Formats an Entry's text against a mask as the user types. Mask positions marked 'X' take typed
 * characters, and every other mask character is inserted automatically. The behavior subscribes to
 * TextChanged when attached and unsubscribes when detached. Each change rewrites the entry text,
 * strips the listed country codes, and shows the mask as the placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZenleFen.Behaviors
{
    public class MaskedBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Starts empty, so the behavior does no masking until Mask is set.
        /// </summary>
        private string _mask = "";

        public string Mask
        {
            get { return _mask; }
            set { this._mask = value; }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            Entry entry = sender as Entry;

            string userText = entry.Text ?? string.Empty;

            // Once the text fills the mask exactly, MaxLength is pinned to the mask length so no
            // further characters fit. Nothing here lifts that limit again.
            if (!string.IsNullOrWhiteSpace(Mask))
                if (userText.Length == _mask.Length)
                    entry.MaxLength = _mask.Length;

            // Formatting runs only when text was added or kept its length. On a deletion the old
            // text is longer, so mask characters are not reinserted and the user can backspace
            // over them.
            if (userText.Length > 0 && (args.OldTextValue == null || args.OldTextValue.Length <= userText.Length))
            {
                // Each pass checks the mask character under the newest typed character. A literal
                // is inserted before that character, which lengthens the text and moves the check
                // one slot right; an 'X' leaves the text alone. With mask "(XXX) XXX-XXXX" and
                // text "(5555", index 4 is ')' and index 5 is ' ', so the text becomes "(555) 5".
                for (int i = Mask.Length; i >= userText.Length; i--)
                {
                    if (Mask[userText.Length - 1] == 'X')
                    {
                        continue;
                    }
                    else
                    {
                        userText = userText.Insert(userText.Length - 1, Mask[userText.Length - 1].ToString());
                    }
                }
            }

            entry.Text = RemoveCountryCode(userText);
            entry.Placeholder = Mask;
        }

        public string RemoveCountryCode(string phonenumber)
        {
            List<string> countryCodes = new List<string>() { "+1", "+52" };

            // Removes every occurrence of "+1", then of "+52", anywhere in the text, not only at
            // the start. For example, "+1 555" becomes " 555". A null input yields an empty
            // string.
            return phonenumber == null ? string.Empty :  countryCodes

            .Aggregate(phonenumber, (current, country) => current.Replace(country, ""));
        }
    }
}
