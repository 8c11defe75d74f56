using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Common
{
    public class BorderedEntry : Entry
    {
        /// <summary>
        /// Next entry in input order; null means this is the last.
        /// </summary>
        public BorderedEntry NextBorderedEntry { get; set; } = null;
    }
}
