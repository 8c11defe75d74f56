// Stand-in for the Sharpnado.Shades package (not served here): the XAML namespace its pages use.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]
