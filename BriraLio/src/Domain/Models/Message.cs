/*
 * One message for display: optional sent and read times, type number, sender flag, text content,
 * an optional image and a picture flag.
 */
using System;
using Xamarin.Forms;

namespace BriraLio.Domain.Models
{
    public sealed class Message
    {
        public DateTime? DateSent { get; set; }

        public DateTime? DateRead { get; set; }

        public int MessageType { get; set; }

        public bool SentByGov { get; set; }

        public string Content { get; set; }

        public ImageSource Image { get; set; }

        public bool IsPicture { get; set; }
    }
}
