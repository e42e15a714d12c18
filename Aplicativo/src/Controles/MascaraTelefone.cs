/*
 * Reformats an EntrySemBordas's text as a phone mask on every edit. It keeps at most 11 digits.
 * Ten or fewer digits become (DD)DDDD-DDDD, and eleven become (DD)DDDDD-DDDD.
 */
using System.Text.RegularExpressions;
using System;

using Xamarin.Forms;

namespace Aplicativo.Controles
{
    public class MascaraTelefone : Behavior<EntrySemBordas>
    {
        protected override void OnAttachedTo(EntrySemBordas bindable)
        {
            // Subscribes here and unsubscribes in OnDetachingFrom, so a detached entry stops being
            // masked.
            bindable.TextChanged += Entry_TextChanged;

            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(EntrySemBordas bindable)
        {
            bindable.TextChanged -= Entry_TextChanged;

            base.OnDetachingFrom(bindable);
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Writing entry.Text below raises TextChanged again; reformatting an already masked
            // string yields the same text, so the guard at the end ends the loop.
            if (e.NewTextValue != e.OldTextValue)
            {
                EntrySemBordas entry = (EntrySemBordas)sender;

                String inputValue = Regex.Replace(e.NewTextValue, "[^0-9]", "");
                // Padding to 11 characters keeps the Insert positions in range for short input;
                // Remove then drops any digits past the eleventh.
                inputValue = inputValue.PadRight(11);
                if (inputValue.Length > 11)
                    inputValue = inputValue.Remove(11);

                // Trim counts only the real digits. For example, "1134567890" gives (11)3456-7890,
                // "11987654321" gives (11)98765-4321, and "113" gives "(11)3" once TrimEnd strips
                // the padding and the dangling dash.
                if (inputValue.Trim().Length <= 10)
                {
                    inputValue = inputValue.Replace("(", "").Replace(")", "").Replace("-", "");
                    inputValue = inputValue.Insert(0, "(").Insert(3, ")").Insert(8, "-").TrimEnd(' ', '.', '-', '(', ')');
                }
                else
                {
                    inputValue = inputValue.Replace("(", "").Replace(")", "").Replace("-", "");
                    inputValue = inputValue.Insert(0, "(").Insert(3, ")").Insert(9, "-").TrimEnd(' ', '.', '-', '(', ')');
                }

                if (entry.Text != inputValue)
                    entry.Text = inputValue;
            }
        }
    }
}
