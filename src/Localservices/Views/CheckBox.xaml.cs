/*
 * A tappable check box view whose checked state animates its XAML parts and edits two comma-joined
 * strings held statically on Executive_VM, so all instances share one selection. A tap flips
 * IsChecked, then adds or removes this box's Value and Title in those strings. Any change of
 * IsChecked reaches ApplyCheckedState through the property-changed callback, including a change
 * from a binding, but a bound change leaves the strings untouched. ApplyCheckedState ends by
 * running CheckedChangedCommand with the box itself as the parameter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelroMex.Localservices.ViewModels;
using System.Linq;

namespace VelroMex.Localservices.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBox : ContentView
    {
        /// <summary>
        /// Image sources are held as plain strings that default to empty.
        /// </summary>
        public static readonly BindableProperty BorderImageSourceProperty = BindableProperty.Create("BorderImageSource", typeof(string), typeof(CheckBox), string.Empty);
        public static readonly BindableProperty CheckedBackgroundImageSourceProperty = BindableProperty.Create("CheckedBackgroundImageSource", typeof(string), typeof(CheckBox), string.Empty);
        public static readonly BindableProperty CheckmarkImageSourceProperty = BindableProperty.Create("CheckmarkImageSource", typeof(string), typeof(CheckBox), string.Empty);
        /// <summary>
        /// Two-way by default, so a bound view-model field follows taps; the callback replays the
        /// animation and command on each change.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay, propertyChanged: checkedPropertyChanged);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(CheckBox), string.Empty);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(string), typeof(CheckBox), string.Empty);
        public static readonly BindableProperty LabelStyleProperty = BindableProperty.Create("LabelStyle", typeof(Style), typeof(CheckBox), null);
        /// <summary>
        /// Typed as the concrete Command rather than ICommand, so only a Command instance can be
        /// bound here.
        /// </summary>
        public static readonly BindableProperty CheckedChangedCommandProperty = BindableProperty.Create("CheckedChangedCommand", typeof(Command), typeof(CheckBox), null);

        public string BorderImageSource
        {
            get { return (string)GetValue(BorderImageSourceProperty); }
            set { SetValue(BorderImageSourceProperty, value); }
        }

        public string CheckedBackgroundImageSource
        {
            get { return (string)GetValue(CheckedBackgroundImageSourceProperty); }
            set { SetValue(CheckedBackgroundImageSourceProperty, value); }
        }

        public string CheckmarkImageSource
        {
            get { return (string)GetValue(CheckmarkImageSourceProperty); }
            set { SetValue(CheckmarkImageSourceProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Command CheckedChangedCommand
        {
            get { return (Command)GetValue(CheckedChangedCommandProperty); }
            set { SetValue(CheckedChangedCommandProperty, value); }
        }

        public Style LabelStyle
        {
            get { return (Style)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }

        public Label ControlLabel
        {
            get
            {
                return controlLabel;
            }
        }

        /// <summary>
        /// BindableProperty requires a static callback; it ignores the old and new values and
        /// re-reads IsChecked from the instance.
        /// </summary>
        public static void checkedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var c = (CheckBox)bindable;
            c.ApplyCheckedState();
        }

        public CheckBox()
        {
            InitializeComponent();
            // Each named part gets this control as its binding context, so any bindings on them
            // resolve against the CheckBox's own properties rather than an inherited context.
            controlLabel.BindingContext = this;
            checkedBackground.BindingContext = this;
            checkedImage.BindingContext = this;
            borderImage.BindingContext = this;

            // The tap target is the whole container.
            mainContainer.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(tapped)
            });
        }

        void tapped()
        {
            // Setting the property here already fires checkedPropertyChanged, which animates and
            // executes the command before the string bookkeeping below runs.
            IsChecked = !IsChecked;
            if(IsChecked)
            {
                // Checkedvalues has no trailing comma: with "a" stored and Value "b", it becomes
                // "a,b"; a Value already present is not added again.
                if (Executive_VM.Checkedvalues != null && Executive_VM.Checkedvalues!="")
                {
                  if(!Executive_VM.Checkedvalues.Split(',').Contains(Value))
                    { 
                        Executive_VM.Checkedvalues = Executive_VM.Checkedvalues + ","+Value;
                     }                    
                }
                else
                {
                    // Reached when the string is null or empty; concatenating onto null yields
                    // just Value, e.g. "b".
                    Executive_VM.Checkedvalues +=Value;
                }

                // Checkedtext keeps a trailing comma instead: Title "X" on an empty string gives
                // "X,", then "Y" gives "X,Y,". Splitting that yields a final empty entry.
                if (Executive_VM.Checkedtext != null && Executive_VM.Checkedtext != "")
                {
                    if (!Executive_VM.Checkedtext.Split(',').Contains(Title))
                    {
                        Executive_VM.Checkedtext = Executive_VM.Checkedtext + Title + ",";
                    }
                }
                else
                {
                    Executive_VM.Checkedtext = Executive_VM.Checkedtext + Title + ",";
                }
               
            }
            else
            {
                // Only the first entry equal to Value is dropped, e.g. "a,b,c" minus "b" gives
                // "a,c"; if it is absent IndexOf returns -1, no index matches, and the string is
                // rejoined unchanged.
                string[] items = Executive_VM.Checkedvalues.Split(',');
                var index = Array.IndexOf(items, Value.ToString());
                items = items.Where((val, idx) => idx != index).ToArray();
                Executive_VM.Checkedvalues = string.Join(",",items);

                // The same removal for titles; the trailing empty entry survives the rejoin, so
                // "X,Y," minus "X" gives "Y,".
                string[] titles = Executive_VM.Checkedtext.Split(',');
                var titleindex = Array.IndexOf(titles, Title);
                titles = titles.Where((val, idx) => idx != titleindex).ToArray();
                Executive_VM.Checkedtext= string.Join(",", titles);


            }
            ApplyCheckedState();
        }

        /// <summary>
        /// Builds one 600 ms composite animation over the background and checkmark, then notifies
        /// through CheckedChangedCommand.
        /// </summary>
        void ApplyCheckedState()
        {
            Animation checkAnimation = new Animation();
            Animation backgroundAnimation = null;
            Animation checkmarkXAnimation = null;
            Animation checkmarkOpacityAnimation = null;

            double backgroundStartValue = 0;
            double backgroundEndValue = 1;
            double checkmarkStartValue = 0;
            double checkmarkEndValue = 1;
            Easing checkmarkingEasing = Easing.CubicIn;

            // When checked, every start and end value is 1, so both parts land at full opacity and
            // scale with no visible transition.
            if (IsChecked)
            {
                checkedImage.Scale = 1;
                backgroundStartValue = 1.0;
                backgroundEndValue = 1.0;
                checkmarkStartValue = 1;
                checkmarkEndValue = 1;
                checkmarkingEasing = Easing.CubicIn;
            }
            else
            {
                // When unchecked, background and checkmark fade from 1 to 0 while the scale stays
                // at 1.
                backgroundStartValue = 1.0;
                backgroundEndValue = 0.0;
                checkmarkStartValue = 1;
                checkmarkEndValue = 1;
                checkmarkingEasing = Easing.CubicOut;
            }

            backgroundAnimation = new Animation(d => checkedBackground.Opacity = d, backgroundStartValue, backgroundEndValue, Easing.CubicOut);
            // The checkmark's opacity reuses the background's start and end values, so the two
            // fade together.
            checkmarkOpacityAnimation = new Animation(d => checkedImage.Opacity = d, backgroundStartValue, backgroundEndValue, checkmarkingEasing);
            checkmarkXAnimation = new Animation(d => checkedImage.Scale = d, checkmarkStartValue, checkmarkEndValue, checkmarkingEasing);

            // Offsets are fractions of the 600 ms: the fades run from 0 to 360 ms and the scale
            // step from 240 to 600 ms, ticking every 16 ms.
            checkAnimation.Add(0, 0.6, backgroundAnimation);
            checkAnimation.Add(0, 0.6, checkmarkOpacityAnimation);
            checkAnimation.Add(0.4, 1.0, checkmarkXAnimation);
            checkAnimation.Commit(this, "checkAnimation", 16, 600, Easing.Linear);

            // Runs as soon as the animation is committed, not when it finishes, with the CheckBox
            // as the CanExecute and Execute parameter.
            if (CheckedChangedCommand != null && CheckedChangedCommand.CanExecute(this))
            {
                CheckedChangedCommand.Execute(this);
            }
        }

    }
}
