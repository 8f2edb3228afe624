/*
 * Builds the visual tree for one row of a history list in code. The row holds a left-aligned
 * layout with its avatar first and a right-aligned layout with its avatar last, and each layout is
 * followed by a one-unit separator. Every text, visibility and command value comes from bindings,
 * so the list item's binding context decides which layout shows and what it says. The only outside
 * input is parentValues. LoadDataTemplate searches it for an element named "listdatahistory" and
 * binds the resend-quote tap to a command on that element's binding context, so the field must be
 * filled before the method runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VelroMex.Localservices.Views
{
	public partial class ResponseDetail : ContentPage
	{
		private sealed partial class HistoryRowTemplate
		{
			/// <summary>
			/// Ancestor objects searched in array order for a name scope holding "listdatahistory".
			/// The foreach has no null check, so a null array throws when the template loads.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Each call creates a brand-new element tree. Nothing is filled in here, because all
			/// labels and visibility flags resolve only once a list item becomes the binding
			/// context.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var rowStack = new StackLayout ();

				// Left-hand layout: avatar circle, then a column with the name/date line and the
				// quote bubble.
				var leftRow = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness (10, 10, 10, 10)
				};
				// boxview1 binds to the same stack1visible property, so this row and its separator
				// always show or hide together.
				leftRow.SetBinding (VisualElement.IsVisibleProperty, "stack1visible");
				var leftAvatarStack = new StackLayout {
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Start
				};
				// A corner radius of half the 42-unit size (21) turns the frame into a circle.
				// Zero padding leaves the inner stack the full circle to centre the letter in.
				var leftAvatar = new Frame {
					WidthRequest = 42,
					HeightRequest = 42,
					CornerRadius = 21f,
					BackgroundColor = Color.FromRgb (9, 174, 184),
					HasShadow = false,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness (0)
				};
				var stack4a = new StackLayout {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				var txt_alternateletter = new Label {
					FontSize = 20,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					TextColor = Color.FromRgb (255, 255, 255)
				};
				txt_alternateletter.SetBinding (Label.TextProperty, "chatpic");
				// The style is looked up by resource key at runtime and follows later changes to
				// that resource, unlike a one-time assignment.
				txt_alternateletter.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack4a.Children.Add (txt_alternateletter);
				leftAvatar.Content = stack4a;
				leftAvatarStack.Children.Add (leftAvatar);
				leftRow.Children.Add (leftAvatarStack);

				var stack1ById = new StackLayout {
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				var stack1 = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				var lbl_fromuid = new Label {
					FontSize = 13,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Start,
					TextColor = Color.FromRgb (51, 51, 51)
				};
				lbl_fromuid.SetBinding (Label.TextProperty, "contactname");
				lbl_fromuid.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack1.Children.Add (lbl_fromuid);
				var lbl_datechat = new Label {
					FontSize = 12,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Start,
					TextColor = Color.FromRgb (136, 136, 136)
				};
				lbl_datechat.SetBinding (Label.TextProperty, "postedago");
				lbl_datechat.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack1.Children.Add (lbl_datechat);
				stack1ById.Children.Add (stack1);

				// Zero padding on the frame with 10 on the inner stack keeps the spacing inside
				// the grey bubble, while the vertical margin of 5 spaces it from the name line
				// above.
				var leftBubble = new Frame {
					CornerRadius = 4f,
					HasShadow = false,
					BackgroundColor = Color.FromRgb (248, 246, 246),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness (0),
					Margin = new Thickness (0, 5, 0, 5)
				};
				var stack2d = new StackLayout {
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.Start,
					Padding = new Thickness (10)
				};
				var leftQuote = new Label {
					FontSize = 13,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = Color.FromRgb (51, 51, 51)
				};
				leftQuote.SetBinding (Label.TextProperty, "quoteamounttxt");
				leftQuote.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack2d.Children.Add (leftQuote);
				var leftDesc = new Label {
					FontSize = 13,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = Color.FromRgb (51, 51, 51)
				};
				leftDesc.SetBinding (Label.TextProperty, "shortdesc");
				leftDesc.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack2d.Children.Add (leftDesc);
				leftBubble.Content = stack2d;
				stack1ById.Children.Add (leftBubble);
				leftRow.Children.Add (stack1ById);
				rowStack.Children.Add (leftRow);

				// A one-unit-high filled BoxView drawn as a thin divider under the left-hand
				// layout.
				var boxview1 = new BoxView {
					BackgroundColor = Color.FromRgb (231, 234, 236),
					HeightRequest = 1d,
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness (0, 0, 0, 5)
				};
				boxview1.SetBinding (VisualElement.IsVisibleProperty, "stack1visible");
				rowStack.Children.Add (boxview1);

				// Mirrored layout: the content column is added before the avatar, and
				// End/EndAndExpand options push everything toward the right edge. It shows only
				// when stack2visible is true.
				var rightRow = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness (10, 10, 10, 10)
				};
				rightRow.SetBinding (VisualElement.IsVisibleProperty, "stack2visible");
				var stack3 = new StackLayout {
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// EndAndExpand right-aligns the name/date line, unlike the Start-aligned line in
				// the left-hand layout.
				var stack2b = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.EndAndExpand
				};
				var lbl_fromuidr = new Label {
					FontSize = 13,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.End,
					TextColor = Color.FromRgb (51, 51, 51)
				};
				lbl_fromuidr.SetBinding (Label.TextProperty, "contactname");
				lbl_fromuidr.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack2b.Children.Add (lbl_fromuidr);
				var lbl_datechatar = new Label {
					FontSize = 12,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.End,
					TextColor = Color.FromRgb (136, 136, 136)
				};
				lbl_datechatar.SetBinding (Label.TextProperty, "postedago");
				lbl_datechatar.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack2b.Children.Add (lbl_datechatar);
				stack3.Children.Add (stack2b);

				// Same bubble shape as the left one, but pale yellow and pushed to the right with
				// EndAndExpand.
				var rightBubble = new Frame {
					CornerRadius = 4f,
					HasShadow = false,
					BackgroundColor = Color.FromRgb (254, 246, 219),
					HorizontalOptions = LayoutOptions.EndAndExpand,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness (0),
					Margin = new Thickness (0, 5, 0, 5)
				};
				var stack2c = new StackLayout {
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Padding = new Thickness (10)
				};
				var rightQuote = new Label {
					FontSize = 13,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = Color.FromRgb (51, 51, 51)
				};
				rightQuote.SetBinding (Label.TextProperty, "quoteamounttxt");
				rightQuote.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack2c.Children.Add (rightQuote);
				// Unlike leftDesc, this label right-aligns its text so wrapped lines hug the right
				// edge of the bubble.
				var rightDesc = new Label {
					FontSize = 13,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					HorizontalTextAlignment = TextAlignment.End,
					TextColor = Color.FromRgb (51, 51, 51)
				};
				rightDesc.SetBinding (Label.TextProperty, "shortdesc");
				rightDesc.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack2c.Children.Add (rightDesc);
				rightBubble.Content = stack2c;
				stack3.Children.Add (rightBubble);

				// The "Resend Quote" link exists only in the right-hand layout. Its visibility
				// comes from the item's quoteresendvisible value.
				var lbl_resendcrm = new Label {
					Text = "Resend Quote",
					FontSize = 13,
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.End,
					TextColor = Color.FromRgb (46, 116, 240)
				};
				lbl_resendcrm.SetBinding (VisualElement.IsVisibleProperty, "quoteresendvisible");
				lbl_resendcrm.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				// Walks parentValues and skips entries that are not BindableObjects or have no
				// name scope. It stops at the first scope that yields a non-null
				// "listdatahistory", so earlier entries take priority.
				object historyList = null;
				foreach (var parent in parentValues) {
					var scope = parent is BindableObject bindable ? NameScope.GetNameScope (bindable) : null;
					historyList = scope?.FindByName ("listdatahistory");
					if (historyList != null)
						break;
				}
				var tap_resendquote = new TapGestureRecognizer ();
				// Setting the source to the found list makes the path resolve against the list's
				// own binding context, not the row item. That lets every row share one
				// quoteresendcmd defined outside the item.
				tap_resendquote.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.quoteresendcmd", source: historyList));
				// The "." path passes the row's whole binding context (the list item) as the
				// command parameter, telling the shared command which entry was tapped.
				tap_resendquote.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
				lbl_resendcrm.GestureRecognizers.Add (tap_resendquote);
				// The link goes below the right bubble inside the content column, so it stays
				// aligned with the quote text rather than the avatar.
				stack3.Children.Add (lbl_resendcrm);
				rightRow.Children.Add (stack3);

				var stack1v = new StackLayout {
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.End
				};
				// Same 42-unit circle as the left avatar, with a yellow fill and dark letter
				// instead of teal and white, so the two sides differ at a glance.
				var rightAvatar = new Frame {
					WidthRequest = 42,
					HeightRequest = 42,
					CornerRadius = 21f,
					BackgroundColor = Color.FromRgb (245, 217, 116),
					HasShadow = false,
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Start,
					Padding = new Thickness (0)
				};
				var stack4 = new StackLayout {
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				var txt_alternatelettere = new Label {
					FontSize = 20,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					TextColor = Color.FromRgb (56, 55, 60)
				};
				txt_alternatelettere.SetBinding (Label.TextProperty, "chatpic");
				txt_alternatelettere.SetDynamicResource (VisualElement.StyleProperty, "FontRegular");
				stack4.Children.Add (txt_alternatelettere);
				rightAvatar.Content = stack4;
				stack1v.Children.Add (rightAvatar);
				rightRow.Children.Add (stack1v);
				rowStack.Children.Add (rightRow);

				// Second divider, tied to stack2visible so it disappears along with the right-hand
				// layout.
				var boxview2 = new BoxView {
					BackgroundColor = Color.FromRgb (231, 234, 236),
					HeightRequest = 1d,
					VerticalOptions = LayoutOptions.StartAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness (0, 0, 0, 5)
				};
				boxview2.SetBinding (VisualElement.IsVisibleProperty, "stack2visible");
				rowStack.Children.Add (boxview2);

				// Both layouts and both dividers are always built. Wrapping the stack in a
				// ContentView gives the list a single root view, while the visibility bindings
				// decide at display time which pair takes space.
				return new ContentView {
					Content = rowStack
				};
			}
		}
	}
}
