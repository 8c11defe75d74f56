/*
 * A list cell whose layout comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriraLio.Presentation.Views.Home.Chats.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserImageMessageDataTemplate : ViewCell
	{
		public UserImageMessageDataTemplate ()
		{
			// Loads the XAML-defined controls into this cell.
			InitializeComponent ();
		}
	}
}
