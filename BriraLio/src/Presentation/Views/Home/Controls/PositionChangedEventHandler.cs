/*
 * Handler signature for position-changed events, which carry PositionChangedEventArgs.
 */
namespace BriraLio.Presentation.Views.Home.Controls
{
    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}
