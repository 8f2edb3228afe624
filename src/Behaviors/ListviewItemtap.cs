using System;
using Xamarin.Forms;

namespace VelroMex.Behaviors
{
    /// <summary>
    /// Attaches to a ListView and reports each row selection through Command, passing the list's
    /// ClassId rather than the selected item.
    /// </summary>
    public class ListviewItemtap : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: "Command", returnType: typeof(Action<string>), declaringType: typeof(ListviewItemtap), defaultValue: null);
        public Action<string> Command
        {
            get { return (Action<string>)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemSelected += Bindable_ItemSelected;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.ItemSelected -= Bindable_ItemSelected;
        }
       
        private void Bindable_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender is ListView lstView)
            {
                // Nothing is reported when Command is unset. Clearing SelectedItem afterwards
                // raises ItemSelected again with a null item, so Command also fires for that
                // deselection.
                Command?.Invoke(((Element)lstView).ClassId);
                lstView.SelectedItem = null;
            }
         
        }

    }
}
