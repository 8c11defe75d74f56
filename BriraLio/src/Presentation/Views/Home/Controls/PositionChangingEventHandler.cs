/*
 * Handler signature for position-changing events, which carry PositionChangingEventArgs.
 */
namespace BriraLio.Presentation.Views.Home.Controls
{
    public delegate void PositionChangingEventHandler(object sender, PositionChangingEventArgs e);
}
