/*
 * Generates a card bitmap with SkiaSharp. It decodes an embedded background image, draws every
 * image field, then every text field over it, and returns the bitmap. Fields with a null or empty
 * stream or text are skipped. Instances come only from Create, and callers add fields through the
 * builder methods before calling Generate.
 */
using BriraLio.Domain.Handlers.Generators.Card.Models;
using SkiaSharp;
using System;
using System.IO;
using System.Reflection;

namespace BriraLio.Domain.Handlers.Generators.Card
{
    public sealed class SKCardImageGenerationHandler : CardImageGenerationHandler<SKBitmap>
    {
        /// <summary>
        /// Used when a font has no Size and the field lacks a width or a height to fit against.
        /// </summary>
        private const float DEFAULT_TEXT_SIZE = 12.0f;
        private readonly string backgroundImageResourceID;

        public static ICardImageBuilder<SKBitmap> Create(string backgroundImageResourceID) =>
            new SKCardImageGenerationHandler(backgroundImageResourceID);

        private SKCardImageGenerationHandler(string backgroundImageResourceID) : base()
        {
            this.backgroundImageResourceID = backgroundImageResourceID;
        }

        public override SKBitmap Generate()
        {
            // The background resource is looked up in the assembly of the code that calls
            // Generate, so it must be embedded there.
            using (var stream = Assembly.GetCallingAssembly().GetManifestResourceStream(backgroundImageResourceID))
            {
                SKBitmap generatedImage = SKBitmap.Decode(stream);

                using (var canvas = new SKCanvas(generatedImage))
                {
                    // Images are drawn before text so that text always ends up on top of any
                    // picture.
                    foreach (var imageField in imageFields)
                        if (imageField.ImageStream != null && imageField.ImageStream.Length > 0)
                        {
                            DrawImageField(canvas, imageField);
                        }

                    foreach (var textField in textFields)
                        if (textField.Text != null && textField.Text.Length > 0)
                        {
                            DrawTextField(canvas, textField);
                        }

                    // The returned bitmap is owned by the caller. The canvas, the resource stream and
                    // the images and paints drawn with are disposed here.
                    return generatedImage;
                }
            }
        }

        private void DrawTextField(SKCanvas canvas, TextField textField)
        {
            if (textField == null || textField.Text == null)
                return;

            // The box is used only by CreateSKPaintFrom, and only when the font gives no size.
            float? textDesiredWidth = null;
            float? textDesiredHeight = null;

            if (textField.Width != null)
                textDesiredWidth = textField.Width;

            if (textField.Height != null)
                textDesiredHeight = textField.Height;

            using SKPaint paint = CreateSKPaintFrom(textField.Font, textDesiredWidth, textDesiredHeight, textField.Text);
            // The position is passed straight to DrawText as the start of the text.
            canvas.DrawText(textField.Text, Convert.ToSingle(textField.Position.X), Convert.ToSingle(textField.Position.Y), paint);
        }

        private void DrawImageField(SKCanvas canvas, ImageField imageField)
        {
            if (imageField == null || imageField.ImageStream == null)
                return;

            // Disposes the field's stream after drawing, so each ImageField can be drawn only
            // once.
            using (Stream stream = imageField.ImageStream)
            {
                using SKBitmap image = SKBitmap.Decode(stream);
                float X = Convert.ToSingle(imageField.Position.X);
                float Y = Convert.ToSingle(imageField.Position.Y);
                // A missing width or height falls back to the bitmap's own. For example, with
                // X=10, Y=20, Width=100, no Height and a 50x40 bitmap, the rectangle is
                // (10,20)-(110,60), and the bitmap is stretched into it.
                SKRect imageRectangle = new SKRect(X, Y, X + Convert.ToSingle(imageField.Width ?? image.Width), Y + Convert.ToSingle(imageField.Height ?? image.Height));

                // Any exception from drawing is swallowed, which leaves that area of the card
                // unchanged.
                try
                {
                    canvas.DrawBitmap(image, imageRectangle);
                }
                catch (Exception)
                {
                    //Image not defined
                }
            }
        }

        /// <summary>
        /// Builds the paint for one text field. Black fill and FakeBoldText are always set. When
        /// font is null, nothing else changes, so the text keeps SKPaint's own default size and
        /// typeface.
        /// </summary>
        private SKPaint CreateSKPaintFrom(Models.Font font, float? textDesiredWidth, float? textDesiredHeight, string text)
        {
            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                StrokeWidth = 1,
                FakeBoldText = true,
                Color = SKColors.Black
            };

            if (font != null)
            {
                if (font.Color != null)
                    paint.Color = SKColor.Parse(font.Color);

                if (font.Size != null)
                {
                    paint.TextSize = Convert.ToSingle(font.Size);
                }
                else
                {
                    if (textDesiredHeight != null && textDesiredWidth != null)
                    {
                        SKRect sizeOfText = new SKRect();

                        // Fits the text into the box. Each step rescales TextSize so the measured
                        // advance width equals i, since width grows in proportion to size. It then
                        // checks the text's bounds against both the width and the height. If the
                        // bounds are too tall, i shrinks by 0.1 and the text gets slightly
                        // smaller. For example, text 60 wide at size 12 with a 120x20 box first
                        // gets size 24; it stops there if its height is at most 20. If nothing
                        // fits before i reaches 1, the last size is kept.
                        for (float i = (float)textDesiredWidth; i > 1.0f; i -= 0.1f)
                        {
                            paint.TextSize = i * paint.TextSize / paint.MeasureText(text);
                            paint.MeasureText(text, ref sizeOfText);

                            if (sizeOfText.Width <= textDesiredWidth && sizeOfText.Height <= textDesiredHeight)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        paint.TextSize = DEFAULT_TEXT_SIZE;
                    }
                }

                // With no attributes, the default family is used in normal style, replacing
                // whatever typeface the paint had.
                if (font.Attributes == null || font.Attributes.Count <= 0)
                {
                    paint.Typeface = SKTypeface.FromFamilyName(SKTypeface.Default.FamilyName, SKFontStyle.Normal);
                }
                else
                {
                    bool styleBold = false, styleItalic = false;

                    foreach (FontAttribute fontAttribute in font.Attributes)
                    {
                        switch (fontAttribute)
                        {
                            case FontAttribute.BOLD:
                                styleBold = true;
                                break;
                            case FontAttribute.ITALIC:
                                styleItalic = true;
                                break;
                        }
                    }

                    // Bold and italic together select BoldItalic. Otherwise at most one of the two
                    // flags is set, so only one of the following assignments takes effect.
                    if (styleBold && styleItalic)
                        paint.Typeface = SKTypeface.FromFamilyName(SKTypeface.Default.FamilyName, SKFontStyle.BoldItalic);
                    else
                    {
                        if (styleItalic)
                            paint.Typeface = SKTypeface.FromFamilyName(SKTypeface.Default.FamilyName, SKFontStyle.Italic);

                        if (styleBold)
                            paint.Typeface = SKTypeface.FromFamilyName(SKTypeface.Default.FamilyName, SKFontStyle.Bold);
                    }
                }

                // Vertical text and antialiasing are applied only when a font is given.
                paint.IsVerticalText = font.IsVerticalText;

                paint.IsAntialias = true;
            }

            return paint;
        }
    }
}
