/*
 * Image unit that wraps a System.Drawing.Image with an optional hyperlink, alignment and
 * compressor. Area.Draw uses InternalImage and Compressor to choose a DrawImage overload, and
 * Hyperlink to mark a link area over the image's box.
 */
using System.Drawing;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Layout.Text.Blocks
{
    public class Image : Unit
    {
        private Hyperlink _hyperlink;
        private System.Drawing.Image _internalImage;
        private ImageAlignment _alignment;
        private ImageCompressor _compressor;

        public Image()
        {
            _type = UnitType.Image;
            _hyperlink = null;
            _internalImage = null;
            // New images start bottom-aligned, with no image, link or compressor.
            _alignment = ImageAlignment.Bottom;
            _compressor = null;
        }

        #region Properties

        public Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        public System.Drawing.Image InternalImage
        {
            get { return _internalImage; }
            set { _internalImage = value; }
        }

        public ImageAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        public ImageCompressor Compressor
        {
            get { return _compressor; }
            set { _compressor = value; }
        }

        #endregion
    }
}
