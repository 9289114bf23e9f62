/*
 * Renders a string as a QR code for WPF. QRCoder draws a GDI+ bitmap with error correction level
 * Q, which is then converted to an ImageSource and the GDI resources freed.
 */
using QRCoder;

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace daltelor.Utils
{
    internal class CreateEr
    {
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        public static ImageSource Create(string url)

        {

            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(url, QRCodeGenerator.ECCLevel.Q);
            QRCode qrCode = new QRCode(qrCodeData);
            // Draws 100 pixels per module, black on white, with quiet zones and no icon.
            Bitmap qrCodeImage = qrCode.GetGraphic(100, System.Drawing.Color.Black, System.Drawing.Color.White, null, 15, 6, true);

            // GetHbitmap creates a separate GDI handle; DeleteObject frees it after
            // CreateBitmapSourceFromHBitmap has copied the pixels, or each call would leak one
            // handle.
            IntPtr hbitmap = qrCodeImage.GetHbitmap();
            ImageSource img = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hbitmap);
            qrCodeImage.Dispose();

            return img;
        }
        
        
    }
}
