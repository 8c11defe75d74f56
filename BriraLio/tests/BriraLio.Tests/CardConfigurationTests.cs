/*
 * Checks that the card configuration validator refuses fields whose size settings conflict or are
 * incomplete. It also checks that an accepted configuration comes back as the same object.
 */
using BriraLio.Data.Configurations.Card;
using BriraLio.Data.Configurations.Card.Exceptions;
using BriraLio.Data.Configurations.Card.Models;
using BriraLio.Data.Configurations.Card.Validators;
using System.Collections.Generic;
using Xunit;

namespace BriraLio.Tests
{
    public class CardConfigurationTests
    {
        /// <summary>
        /// Builds a new configuration object on each call, with no first argument and both size
        /// validators.
        /// </summary>
        private static CardConfiguration Validated() => new CardConfiguration(null, new TextFieldSizeValidator(), new ImageFieldSizeValidator());

        [Fact]
        public void LayoutWithAmbiguousOrHalfSizesIsRefused()
        {
            var position = new Position { X = 1, Y = 1 };
            // The refused cases are a text field with a font size plus width and height, a text
            // field with width only, an image field with height only, and an image field whose
            // width is 0.
            var wrong = new[]
            {
                new Configuration { TextFields = new List<TextField> { new TextField { Position = position, Font = new Font { Size = 12 }, Width = 10, Height = 5 } } },
                new Configuration { TextFields = new List<TextField> { new TextField { Position = position, Width = 10 } } },
                new Configuration { ImageFields = new List<ImageField> { new ImageField { Position = position, Height = 10 } } },
                new Configuration { ImageFields = new List<ImageField> { new ImageField { Position = position, Width = 0, Height = 10 } } },
            };

            foreach (var configuration in wrong)
                Assert.Throws<WrongSizeException>(() => Validated().Validate(configuration));
            var shipped = new Configuration { TextFields = new List<TextField> { new TextField { Position = position, Font = new Font { Size = 12 } } } };
            // A text field sized only by its font passes, and Validate returns the very object it
            // was given.
            Assert.Same(shipped, Validated().Validate(shipped));
        }
    }
}
