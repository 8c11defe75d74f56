/*
 * Carries the old and new position for a change, plus a Canceled flag that handlers can set.
 */
using System;
using Xamarin.Forms;

namespace BriraLio.Presentation.Views.Home.Controls
{
    public class PositionChangingEventArgs : EventArgs
    {
        public bool Canceled { get; set; }
        public int NewPosition { get; set; } = 0;
        public int OldPosition { get; set; } = 0;
    }
}
