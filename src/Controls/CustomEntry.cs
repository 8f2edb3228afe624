/*
 * Adds bindable properties to Entry and Picker, and gives CustomEntry a Return-key rule. When
 * Completed fires, a bound command that can execute takes priority, and focus moves to NextView
 * only otherwise. Nothing here reads HideBorder, ReturnKeyType or Image; they are only stored.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace VelroMex.Controls
{
    /// <summary>
    /// Values for the ReturnKeyType property below. Entry's own ReturnType is a separate property,
    /// and this code does not set it.
    /// </summary>
    public enum ReturnKeyTypes { Default, Next, Go, Done }

    /// <summary>
    /// Entry whose Return key runs Command, or else moves the focus to NextView.
    /// </summary>
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty HideBorderProperty = BindableProperty.Create(nameof(HideBorder), typeof(bool), typeof(CustomEntry), false);
        public static readonly BindableProperty NextViewProperty = BindableProperty.Create(nameof(NextView), typeof(View), typeof(CustomEntry));
        public static readonly BindableProperty ReturnKeyTypeProperty = BindableProperty.Create(nameof(ReturnKeyType), typeof(ReturnKeyTypes), typeof(CustomEntry), ReturnKeyTypes.Default);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomEntry));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomEntry));

        public bool HideBorder { get => (bool)GetValue(HideBorderProperty); set => SetValue(HideBorderProperty, value); }
        public View NextView { get => (View)GetValue(NextViewProperty); set => SetValue(NextViewProperty, value); }
        public ReturnKeyTypes ReturnKeyType { get => (ReturnKeyTypes)GetValue(ReturnKeyTypeProperty); set => SetValue(ReturnKeyTypeProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public CustomEntry()
        {
            // The handler is attached in the constructor, so every CustomEntry has it. CanExecute
            // and Execute both get the same CommandParameter. If CanExecute returns false, focus
            // goes to NextView instead. With neither Command nor NextView set, pressing Return
            // does nothing.
            Completed += (s, e) =>
            {
                if (Command != null && Command.CanExecute(CommandParameter))
                    Command.Execute(CommandParameter);
                else
                    NextView?.Focus();
            };
        }
    }

    /// <summary>
    /// A Picker with two extra bindable values: HideBorder, which defaults to false, and Image,
    /// which defaults to null. No behavior is attached to either of them here.
    /// </summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty HideBorderProperty = BindableProperty.Create(nameof(HideBorder), typeof(bool), typeof(CustomPicker), false);
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPicker));

        public bool HideBorder { get => (bool)GetValue(HideBorderProperty); set => SetValue(HideBorderProperty, value); }
        public string Image { get => (string)GetValue(ImageProperty); set => SetValue(ImageProperty, value); }
    }
}
