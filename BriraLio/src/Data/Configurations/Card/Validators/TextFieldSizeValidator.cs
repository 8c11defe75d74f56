/*
 * Checks the size settings of each text field in a card configuration and throws
 * WrongSizeException at the first broken rule. A text size comes either from the font's size or
 * from a width and height pair, never both. A pair must be complete, and both of its values must
 * be at least 1. A configuration with no TextFields list passes.
 */
using BriraLio.Data.Configurations.Card.Exceptions;
using BriraLio.Data.Configurations.Card.Models;
using BriraLio.Data.Validators;

namespace BriraLio.Data.Configurations.Card.Validators
{
    public sealed class TextFieldSizeValidator : IValidator<Models.Configuration>
    {
        public void IsNotValid(Models.Configuration data)
        {
            if(data.TextFields != null)
            {
                foreach (TextField textField in data.TextFields)
                {
                    IsNotValid(textField);
                }
            }
        }

        private void IsNotValid(TextField textField)
        {
            // The either-or rule runs first, so a field with font size 12 and only a width reports
            // the double definition, not the missing height.
            OnlyOneSizeDefinitionRule(textField);
            TwoSizeParameterMustBeSetIfOneOfThemIsSetRule(textField);
            SizeParametersMustBeGreaterThanZeroIfExists(textField);
        }

        private void OnlyOneSizeDefinitionRule(TextField textField)
        {
            // A null Font counts as having no font size, so width and height alone are allowed.
            if (textField.Font != null && textField.Font.Size != null && (textField.Width != null || textField.Height != null))
                throw new WrongSizeException("Multiple text size definition. Please set rather 'size' or 'width' and 'height', to define text size, not both.");
        }

        private void TwoSizeParameterMustBeSetIfOneOfThemIsSetRule(TextField textField)
        {

            if(textField.Height != null && textField.Width == null)
                throw new WrongSizeException("Bad text size definition. If you define text size 'height' parameter, please set 'width' parameter too.");

            if (textField.Width != null && textField.Height == null)
                throw new WrongSizeException("Bad text size definition. If you define text size 'width' parameter, please set 'height' parameter too.");
        }

        private void SizeParametersMustBeGreaterThanZeroIfExists(TextField textField)
        {
            if (textField.Width != null && textField.Height != null
                && (textField.Width <= 0 || textField.Height <= 0))
                throw new WrongSizeException("Size parameters cannot be less than 1. Please make size parameters greater or equal 1.");
        }
    }
}
