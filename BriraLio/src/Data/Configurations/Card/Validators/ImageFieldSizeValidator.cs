/*
 * Checks the size settings of each image field in a card configuration and throws
 * WrongSizeException at the first field that breaks a rule. Each field is first checked for width
 * and height being set together, then for both being at least 1. A configuration with no
 * ImageFields list passes.
 */
using BriraLio.Data.Configurations.Card.Exceptions;
using BriraLio.Data.Configurations.Card.Models;
using BriraLio.Data.Validators;

namespace BriraLio.Data.Configurations.Card.Validators
{
    public sealed class ImageFieldSizeValidator : IValidator<Models.Configuration>
    {
        public void IsNotValid(Models.Configuration data)
        {
            if (data.ImageFields != null)
            {
                foreach (ImageField imageField in data.ImageFields)
                {
                    IsNotValid(imageField);
                }
            }
        }

        private void IsNotValid(ImageField imageField)
        {
            TwoSizeParameterMustBeSetIfOneOfThemIsSetRule(imageField);
            SizeParametersMustBeGreaterThanZeroIfExists(imageField);
        }

        private void TwoSizeParameterMustBeSetIfOneOfThemIsSetRule(ImageField imageField)
        {

            if(imageField.Height != null && imageField.Width == null)
                throw new WrongSizeException("Bad image size definition. If you define text size 'height' parameter, please set 'width' parameter too.");

            if (imageField.Width != null && imageField.Height == null)
                throw new WrongSizeException("Bad image size definition. If you define text size 'width' parameter, please set 'height' parameter too.");
        }

        private void SizeParametersMustBeGreaterThanZeroIfExists(ImageField imageField)
        {
            // This rule is only reached when width and height are both set or both missing, and
            // with both missing it passes. For example, width 0 with height 5 throws, while width
            // 1 with height 1 passes.
            if (imageField.Width != null && imageField.Height != null
                && (imageField.Width <= 0 || imageField.Height <= 0))
                throw new WrongSizeException("Size parameters cannot be less than 1. Please make size parameters greater or equal 1.");
        }
    }
}
