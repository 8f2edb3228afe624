using Xamarin.Forms;

namespace VelroMex.Helpers
{
    /// <summary>
    /// Page extension.
    /// </summary>
    public static class PageExtension
    {
        /// <summary>
        /// Gets the safe area.
        /// </summary>
        /// <returns>The safe area.</returns>
        /// <param name="view">View.</param>
        public static Thickness GetSafeArea(this Layout view)
        {
            // Reads the layout's Padding; the returned Thickness is a struct, so changing it does
            // not alter the layout.
            return view.Padding;
        }

        /// <summary>
        /// Sets the safe area.
        /// </summary>
        /// <param name="layout">Layout.</param>
        /// <param name="thickness">Thickness.</param>
        public static void SetSafeArea(this Layout layout, Thickness thickness)
        {
            // Overwrites the whole Padding, discarding any value set in XAML.
            layout.Padding = thickness;
        }
    }
}
