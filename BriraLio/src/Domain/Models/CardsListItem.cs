/*
 * One card list row: the local User entity, a card front image, a cross button image path, and
 * optional login flag and valid-to date.
 */
using System;
using BriraLio.Data.Database.Local.Entities;
using Xamarin.Forms;

namespace BriraLio.Domain.Models
{
    public sealed class CardsListItem
    {
        public User User { get; set; } = null;

        public ImageSource UserCardFrontImageSource { get; set; } = null;

        public string CrossButtonImagePath { get; set; } = null;

        public bool? IsLogged { get; set; }

        public DateTime? ValidToDate { get; set; }
    }
}
