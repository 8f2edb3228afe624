/*
 * Two Entry behaviors rewrite the text as it is typed. One strips every character that is not a
 * digit, and the other cuts the text to a bindable length. Each subscribes to TextChanged when
 * attached and unsubscribes when detached. Setting Text inside the handler raises TextChanged
 * again, and that second pass finds nothing left to change.
 */
using System.Linq;
using Xamarin.Forms;

namespace VelroMex.Behaviors
{
    /// <summary>
    /// Keeps only digits in the entry.
    /// </summary>
    public class NumericInputValidator : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        /// <summary>
        /// The handler is static and holds no state. The All check skips the write when the text is
        /// already clean. For example, "12a3" becomes "123". char.IsDigit accepts any Unicode
        /// decimal digit, not only 0 to 9.
        /// </summary>
        static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue) && !e.NewTextValue.All(char.IsDigit))
                ((Entry)sender).Text = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
        }
    }

    /// <summary>
    /// Cuts the entry's text to MaxLength characters.
    /// </summary>
    public class MaxLengthValidator : Behavior<Entry>
    {
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(MaxLengthValidator), 0);
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // A MaxLength of 0 (the default) or less turns the cut off. For example, with
            // MaxLength 5, "123456" becomes "12345".
            if (MaxLength > 0 && e.NewTextValue != null && e.NewTextValue.Length > MaxLength)
                ((Entry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
        }
    }
}
