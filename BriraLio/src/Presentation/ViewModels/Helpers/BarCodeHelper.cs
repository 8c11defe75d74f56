using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using System.IO;
using ZXing;
namespace BriraLio.Presentation.ViewModels.Helpers
{
	public sealed class BarCodeHelper
    {
        /// <summary>
        /// Every code comes from the platform IBarcodeService registered with DependencyService, at
        /// a fixed 115 by 115 size with the last argument 10. The service is looked up again on
        /// each call.
        /// </summary>
        private static Stream GenerateBarCodeImageStream(string barCodeText, BarcodeFormat barcodeFormat)
        {
            var barcodeWriter = DependencyService.Get<BriraLio.Domain.Services.IBarcodeService>();
            return barcodeWriter.ConvertImageStream(barCodeText, barcodeFormat, 115, 115, 10);
        }

        private static ImageSource GenerateBarCodeImageFile(string barCodeText,
            BarcodeFormat barcodeFormat, string fileName)
        {
            // The file sits in app data and FileMode.Create overwrites it, so reusing a fileName
            // replaces the earlier image.
            string filePath = Path.Combine(FileSystem.AppDataDirectory, fileName);
            Stream result;
            // Only the exact empty string skips generation. It writes an empty stream, which
            // leaves a zero-length file.
            if (barCodeText != "")
            {
                result = GenerateBarCodeImageStream(barCodeText, barcodeFormat);
            }
            else
            {
                result = new MemoryStream();
            }
            // The file and the generated stream are closed before ImageSource.FromFile so that the
            // image is read from a complete file.
            using (result)
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                result.CopyTo(stream);
            }
            return ImageSource.FromFile(filePath);
        }

        /// <summary>
        /// Generation of BarCode Source image primary for Android Platform
        /// </summary>
        /// <param name="barCodeText">The text encoded in the bar code image</param>
        /// <param name="barcodeFormat">Format of the barcode image(AZTEC, CODABAR, CODE_39, CODE_93, CODE_128, DATA_MATRIX, EAN_8, EAN_13, ITF, MAXICODE, PDF_417, QR_CODE, RSS_14, RSS_EXPANDED, UPC_A, UPC_E, UPC_EAN_EXTENSION, MSI, PLESSEY) </param>
        public static ImageSource GenerateBarCodeImageSource(string barCodeText, BarcodeFormat barcodeFormat)
        {
            // The factory runs each time the image loads, so every load builds a fresh stream and
            // nothing is generated before then.
            return ImageSource.FromStream(() => { return GenerateBarCodeImageStream(barCodeText, barcodeFormat); });
        }

        /// <summary>
        /// Generation of BarCode Source image primary for UWP platform
        /// </summary>
        /// <param name="barCodeText">The text encoded in the bar code image</param>
        /// <param name="barcodeFormat">Format of the barcode image(AZTEC, CODABAR, CODE_39, CODE_93, CODE_128, DATA_MATRIX, EAN_8, EAN_13, ITF, MAXICODE, PDF_417, QR_CODE, RSS_14, RSS_EXPANDED, UPC_A, UPC_E, UPC_EAN_EXTENSION, MSI, PLESSEY) </param>
        /// <param name="fileName">File name of generated bar code (recommended to add extension *.png) </param>
        public static ImageSource GenerateBarCodeImageSource(string barCodeText, BarcodeFormat barcodeFormat, string fileName)
        {
            return GenerateBarCodeImageFile(barCodeText, barcodeFormat, fileName);
        }

        /// <summary>
        /// Generation of QR Code Source image primary for UWP platform
        /// </summary>
        /// <param name="barCodeText">Text encoded in the QR code</param>
        /// <param name="fileName">File name of generated QR code (recommended to add extension *.png) </param>
        public static ImageSource GenerateQRCodeImageSource(string barCodeText, string fileName)
        {
            // Same as the file overload, with the format fixed to QR_CODE.
            return GenerateBarCodeImageFile(barCodeText, BarcodeFormat.QR_CODE, fileName);
        }
    }
}
