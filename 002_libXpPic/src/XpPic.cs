/*
 * Sizes, positions, rescales, rotates and saves images with GDI+ and WinForms through static
 * methods that share no state. adjustPictureBox only changes a PictureBox's size and location.
 * resizeAndSavePicture and losslessRotate write files, and rotatePicture returns a new bitmap.
 * losslessRotate uses GetEncoderInfo to find the JPEG encoder.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace libXpPic
{
    public class XpPic
    {
        /// <summary>
        /// Diese kann eine Picture in den angegebenen Dimenionen zentriert anzeigen.
        /// Wenn Expand true ist, wird ein kleineres Bild nicht vergrößert.
        /// </summary>
        public static void adjustPictureBox(PictureBox pPBox, int pXOrig, int pYOrig, int pWidth, int pHeight, bool pExpand)
        {
            // The box keeps the image's own size only when expansion is suppressed and the image
            // is smaller in both directions; otherwise it is scaled to fit the area.
            if (pExpand == true && (pPBox.Image.Width < pWidth && pPBox.Image.Height < pHeight))
            {
                pPBox.Width = pPBox.Image.Width;
                pPBox.Height = pPBox.Image.Height;
            }
            else
            {
                // Comparing the width/height ratios decides which side fills the area. For
                // example, a 400x200 image (vA 2) in a 300x300 area (vB 1) takes the second branch
                // and becomes 300x150.
                float vA = (float)pPBox.Image.Width / (float)pPBox.Image.Height;
                float vB = (float)pWidth / (float)pHeight;

                if (vB > vA)
                {
                    pPBox.Height = pHeight;
                    pPBox.Width = (int)(pPBox.Height * vA);
                }
                if (vB <= vA)
                {
                    pPBox.Width = pWidth;
                    pPBox.Height = (int)(pPBox.Width / vA);
                }

            }

            // Centres the box in the area with a one-pixel offset; for the 300x150 example the top
            // is pYOrig + 76.
            pPBox.Location = new Point(pXOrig + (pWidth - pPBox.Width) / 2 + 1, pYOrig + (pHeight - pPBox.Height) / 2 + 1);
        }

        /// <summary>
        /// Diese Methode kann ein Image in seiner Größe anpassen und auch speichern!
        /// </summary>
        public static void resizeAndSavePicture(Image pImage, int pWidth, int pHeight, string pPath)
        {
            // The image is stretched to exactly pWidth by pHeight without keeping its aspect
            // ratio. The result is JPEG-encoded whatever extension pPath has.
            Image vSourceImage = new Bitmap(pWidth, pHeight, pImage.PixelFormat);
            Graphics vG = Graphics.FromImage(vSourceImage);
            vG.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            vG.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            vG.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            Rectangle vDM = new Rectangle(0, 0, pWidth, pHeight);
            vG.DrawImage(pImage, vDM);
            vG.Dispose();
            // The caller's image is disposed here, so it must not be used after this call.
            pImage.Dispose();
            vSourceImage.Save(pPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            vSourceImage.Dispose();
        }

        /// <summary>
        /// Diese Methode kann ein Image abhängig vom parameter pWay 90 Grad nach links oder rechts drehen.
        /// </summary>
        public static Image rotatePicture(Image pImage, int pWay)
        {
            // Width and height swap for a quarter turn. The three points give where the source's
            // upper-left, upper-right and lower-left corners land.
            Bitmap vRotatedImage = new Bitmap(pImage.Height, pImage.Width);
            using (Graphics vGraph = Graphics.FromImage(vRotatedImage))
            {
                Point[] vPArrayO1 =
                {
                    new Point(pImage.Height, 0),
                    new Point(pImage.Height, pImage.Width),
                    new Point(0, 0)
                };
                Point[] vPArrayO2 =
                {
                    new Point(0, pImage.Width),
                    new Point(0, 0),
                    new Point(pImage.Height, pImage.Width)
                };

                // pWay 1 maps the source's top edge onto the right side, which turns the image
                // clockwise; every other value turns it counterclockwise. The input image is left
                // undisposed.
                if (pWay == 1)
                    vGraph.DrawImage(pImage, vPArrayO1);
                else
                    vGraph.DrawImage(pImage, vPArrayO2);
            }
            return vRotatedImage;
        }

        /// <summary>
        /// Diese Methode kann ein Bild verlustlos um 90 Grad drehen.
        /// </summary>
        public static void losslessRotate(string pPicturePath)
        {
            Image vImg;
            string vTempStorePath;
            Encoder vEnc = Encoder.Transformation;
            EncoderParameters vEncParams = new EncoderParameters(1);
            EncoderParameter vRotateFlipEnc;
            ImageCodecInfo vJpgEncoder = GetEncoderInfo("image/jpeg");

            vImg = Image.FromFile(pPicturePath);
            vTempStorePath = pPicturePath + ".temp";

            // The image is re-encoded through the JPEG encoder with its transformation parameter,
            // so each call applies the same 90-degree turn.
            vRotateFlipEnc = new EncoderParameter(vEnc, (long)EncoderValue.TransformRotate90);
            vEncParams.Param[0] = vRotateFlipEnc;

            vImg.Save(vTempStorePath, vJpgEncoder, vEncParams);
            // Image.FromFile keeps the file locked, so the image is disposed before the original
            // is deleted and replaced by the temporary copy.
            vImg.Dispose();
            vImg = null;

            File.Delete(pPicturePath);
            File.Move(vTempStorePath, pPicturePath);
        }

        /// <summary>
        /// Diese Methode gibt einen ImageEncoder zurück.
        /// </summary>
        public static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            // The MIME type must match exactly; null is returned when no installed encoder has it.
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
    }
}
