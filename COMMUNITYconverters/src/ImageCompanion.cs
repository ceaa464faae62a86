/*
 * Loads an image from the absolute URI at index 0 and returns it as an ImageSource. The precision
 * label at index 1 can convert the image to a grayscale or black-and-white pixel format. When
 * index 2 reads "true" in any letter case and index 3 is a brush, the result becomes a
 * DrawingImage with a rectangle of that brush drawn over the image. An unset or empty URI, wrong
 * input types, or an image that fails to load or convert give null.
 */
using System;

using System.Windows.Data;

namespace COMMUNITYconverters
{
    public class ImageCompanion : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This is checked before ToString, because the text of UnsetValue is not empty and
            // would otherwise be taken as a URI.
            if (values[0] == System.Windows.DependencyProperty.UnsetValue) { return null; }


            string image;
            string precision;
            string companion;
            System.Windows.Media.Brush background;

            try
            {

                image = values[0].ToString();
                // These casts accept only a string, a Brush or null respectively; any other type
                // throws and gives null.
                precision = (string)values[1];
                companion = (string)values[2];
                background = (System.Windows.Media.Brush)values[3];

                if (String.IsNullOrEmpty(image)) { return null; }

                
            }
            catch { return null; }

            System.Windows.Media.PixelFormat grayscaleFormat = System.Windows.Media.PixelFormats.Default;

            // The labels map to pixel formats of 1, 2, 8, 16 and 32 bits per pixel. A null or
            // unknown label keeps Default, which means no conversion below.
            switch (precision)
            {
                case "Very Low":
                    grayscaleFormat = System.Windows.Media.PixelFormats.BlackWhite;
                    break;
                case "Low":
                    grayscaleFormat = System.Windows.Media.PixelFormats.Gray2;
                    break;
                case "Medium":
                    grayscaleFormat = System.Windows.Media.PixelFormats.Gray8;
                    break;
                case "High":
                    grayscaleFormat = System.Windows.Media.PixelFormats.Gray16;
                    break;
                case "Very High":
                    grayscaleFormat = System.Windows.Media.PixelFormats.Gray32Float;
                    break;
                default:
                    break;
            }
            System.Windows.Media.ImageSource imageOut;

            try
            {
                var imgOut = new System.Windows.Media.Imaging.BitmapImage();
                imgOut.BeginInit();
                // OnLoad caches the whole image at load time, and IgnoreColorProfile skips any
                // embedded color profile.
                imgOut.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                imgOut.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.IgnoreColorProfile;


                // A relative path is not an absolute URI, so it throws here and the result is
                // null.
                imgOut.UriSource = new Uri(image, UriKind.Absolute);
                imgOut.EndInit();


                if (grayscaleFormat != System.Windows.Media.PixelFormats.Default)
                {
                    var fcb = new System.Windows.Media.Imaging.FormatConvertedBitmap();

                    try
                    {
                        fcb.BeginInit();
                        // BitmapSource
                        fcb.Source = imgOut;
                        // Options are BlackWhite, Gray2, Gray4, Gray8, Gray16, Gray32Float
                        fcb.DestinationFormat = grayscaleFormat;
                        fcb.EndInit();


                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("{0} Exception caught.", e);
                        return null;
                    }


                    imageOut = fcb;
                }
                else
                {
                    imageOut = imgOut;
                }


            }
            catch
            {
                return null;
            }

            if (!String.IsNullOrEmpty(image))
            {
                if (companion != null && companion.ToUpper() == "TRUE" && background != null)
                {

                    // Both drawings cover the rectangle from 0,0 to the image's Width and Height.
                    // The overlay is added second, so it is drawn on top: an opaque brush hides
                    // the image, while a partly transparent one tints it.
                    var imageDrawing = new System.Windows.Media.ImageDrawing(imageOut, new System.Windows.Rect(0, 0, imageOut.Width, imageOut.Height));
                    var colorOverlay = new System.Windows.Media.GeometryDrawing(background, new System.Windows.Media.Pen(System.Windows.Media.Brushes.Transparent, 0), new System.Windows.Media.RectangleGeometry(new System.Windows.Rect(0, 0, imageOut.Width, imageOut.Height)));

                    var group = new System.Windows.Media.DrawingGroup();

                    group.Children.Add(imageDrawing);
                    group.Children.Add(colorOverlay);

                    imageOut = new System.Windows.Media.DrawingImage(group);


                }

            }

            return imageOut;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; pushing a value back throws.
            throw new NotSupportedException();
        }
    }
}
