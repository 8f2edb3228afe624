using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelroMex.Behaviors
{
    /// <summary>
    /// Attaches to a ListView and reports each row selection through Command, passing the
    /// selected item. The behaviour takes the ListView's BindingContext, so Command binds
    /// against the page's view model.
    /// </summary>
    public class ListviewItemtap : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: "Command", returnType: typeof(ICommand), declaringType: typeof(ListviewItemtap), defaultValue: null);
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
            bindable.ItemSelected += Bindable_ItemSelected;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
            bindable.ItemSelected -= Bindable_ItemSelected;
        }

        private void Bindable_BindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((ListView)sender).BindingContext;
        }
       
        private void Bindable_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender is ListView lstView)
            {
                // Nothing is reported when Command is unset. Clearing SelectedItem afterwards
                // raises ItemSelected again with a null item, which is skipped.
                if (e.SelectedItem == null)
                    return;
                Command?.Execute(e.SelectedItem);
                lstView.SelectedItem = null;
            }
         
        }

    }
}
