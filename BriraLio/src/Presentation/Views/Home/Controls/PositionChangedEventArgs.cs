/*
 * Carries the old and new position for a change; both start at zero.
 */
using System;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home.Controls
{
    public class PositionChangedEventArgs : EventArgs
    {
        public int NewPosition { get; set; } = 0;
        public int OldPosition { get; set; } = 0;
    }
}
