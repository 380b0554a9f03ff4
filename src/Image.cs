/*
 * Builds a PDF image XObject. Init turns the attached System.Drawing image into sample bytes
 * through an ImageCompressor, which is Flate RGB unless one was set. With no image, Init writes a
 * single white RGB pixel instead, and it may move the bytes into the document's temporary buffer.
 * WriteBody reloads those bytes if they were moved, adds Flate and ASCII85 filters where allowed,
 * and writes the image dictionary; the compressor's type picks the ColorSpace, BitsPerComponent
 * and Filter entries. Transparency becomes either a reference to another Image used as a mask or a
 * color-key range. Init must run before WriteBody whenever the document has a TempBuffer, because
 * WriteBody reads the marker Init stored.
 */
using System.Drawing;
using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
    /// <summary>
    /// 图片类
    /// </summary>
    public class Image : Object
    {
        /// <summary>
        /// Holds the encoded sample bytes between Init and WriteBody; it is set to null once they
        /// move into the temp buffer, and again after writing.
        /// </summary>
        private OutputStream _content;
        private System.Drawing.Image _internalImage;
        /// <summary>
        /// Decides how Init encodes the pixels and, through its concrete type, which Filter,
        /// ColorSpace and BitsPerComponent entries WriteBody emits.
        /// </summary>
        private ImageCompressor _compressor;
        private int _width;
        private int _height;
        /// <summary>
        /// Becomes part of the resource name built by ResourceName.
        /// </summary>
        private int _index;
        private bool _isMask;
        /// <summary>
        /// When set together with _transparent, WriteBody refers to this image as the Mask instead
        /// of writing a color key.
        /// </summary>
        private Image _mask;
        private bool _transparent;
        private Color _transparentColor;
        /// <summary>
        /// Location and size of the content inside the document's TempBuffer after Init; WriteBody
        /// reads the bytes back through it.
        /// </summary>
        private Obmevel.Utils.IO.FileBuffer.Marker _marker;

        /// <summary>
        /// 构造函数
        /// </summary>
        public Image()
            : this(0) { }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="index">图片索引</param>
        public Image(int index)
        {
            _content = new OutputStream();
            _internalImage = null;
            _compressor = null;
            _width = 0;
            _height = 0;
            _index = index;
            _isMask = false;
            _mask = null;
            _transparent = false;
            _transparentColor = Color.Transparent;
            _marker = null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            if (_internalImage != null)
            {
                // Dimensions come from the source image, so Width and Height match the compressed
                // samples.
                _width = _internalImage.Width;
                _height = _internalImage.Height;
                // A compressor assigned beforehand is kept; only a missing one defaults to Flate
                // RGB.
                if (_compressor == null)
                {
                    _compressor = new FlateRGBImageCompressor();
                }
                _compressor.Compress(_internalImage, _content);
            }
            else
            {
                // With no source image a 1x1 placeholder is written: three 0xFF bytes form one RGB
                // pixel at 255,255,255, which is white.
                _width = 1;
                _height = 1;
                _content.Write((byte)0xFF);
                _content.Write((byte)0xFF);
                _content.Write((byte)0xFF);
                // Replaces any preset compressor, so WriteBody describes the placeholder as 8-bit
                // DeviceRGB.
                _compressor = new FlateRGBImageCompressor();
            }
            // When the document offers a temp buffer the bytes leave memory; from here Content
            // returns null until WriteBody reloads them.
            if (_document.TempBuffer != null)
            {
                _marker = _document.TempBuffer.Write(_content.Buffer, _content.Size);
                _content = null;
            }
        }

        /// <summary>
        /// 对象内容
        /// </summary>
        public OutputStream Content
        {
            // Null after Init if the bytes went to the temp buffer, and null after WriteBody.
            get { return _content; }
        }

        /// <summary>
        /// 图片内容
        /// </summary>
        public System.Drawing.Image InternalImage
        {
            get { return _internalImage; }
            set { _internalImage = value; }
        }

        /// <summary>
        /// 图片压缩器
        /// </summary>
        public ImageCompressor Compressor
        {
            get { return _compressor; }
            set { _compressor = value; }
        }

        /// <summary>
        /// 图片宽度
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// 图片高度
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// 图片索引
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// 是否为图片蒙板
        /// </summary>
        public bool IsMask
        {
            get { return _isMask; }
            set { _isMask = value; }
        }

        /// <summary>
        /// 图片蒙板
        /// </summary>
        public Image Mask
        {
            get { return _mask; }
            set { _mask = value; }
        }

        /// <summary>
        /// 是否透明
        /// </summary>
        public bool Transparent
        {
            get { return _transparent; }
            set { _transparent = value; }
        }

        /// <summary>
        /// 透明色
        /// </summary>
        public Color TransparentColor
        {
            get { return _transparentColor; }
            set { _transparentColor = value; }
        }

        /// <summary>
        /// 资源名称
        /// </summary>
        public string ResourceName()
        {
            if (_isMask)
            {
                // For example index 3 gives I3, or I3MASK for a mask image.
                return "I" + _index + "MASK";
            }
            return "I" + _index;
        }

        /// <summary>
        /// 写入对象主体信息
        /// </summary>
        /// <param name="stream">输出流</param>
        protected override void WriteBody(IOutputStream stream)
        {
            Dictionary dict = new Dictionary();
            dict.WrapBound = 1;

            // Restores the bytes Init stored; this depends on _marker, so Init must have run
            // first.
            if (_document.TempBuffer != null)
            {
                _content = new OutputStream(_marker.Size);
                _content.WriteUnchecked(_document.TempBuffer.Read(_marker), 0, _marker.Size);
            }

            var comps = dict.Content;
            StreamFilter streamFilter = StreamFilter.NoFilter;
            var needFilter = true;
            // JPEG and CCITT data already carry their own compression, so neither Flate nor
            // ASCII85 is added to them.
            if (_compressor is JPEGImageCompressor)
            {
                needFilter = false;
            }
            if (_compressor is CCITTImageCompressor)
            {
                needFilter = false;
            }
            if (needFilter)
            {
                // Content under 50 bytes stays uncompressed; here the Flate step depends only on
                // that size, not on a document option.
                if (_content.Size >= 50)
                {
                    _content = _document.FlateEncoder.Encode(_content);
                    streamFilter |= StreamFilter.FlateDecode;
                }
                if ((_document.Options & DocumentOption.Encode) == DocumentOption.Encode)
                {
                    // The carriage return is appended before ASCII85 encoding, so the encoded data
                    // includes it.
                    _content.Write((byte)0x0D);
                    _content = _document.ASCII85Encoder.Encode(_content);
                    streamFilter |= StreamFilter.ASCII85Decode;
                }
            }
            // Length counts the content plus the single 0x0D that follows it in both write
            // branches, e.g. 120 content bytes give Length 121.
            comps.Add(new Name("Length"), new Long(_content.Size + 1));
            // Entries held in the inherited _dictionary are copied in after Length, ahead of the
            // fixed image keys.
            for (int i = 0, z = _dictionary.Content.Size; i < z; ++i)
            {
                Dictionary.Entry comp = new Dictionary.Entry(_dictionary.Content[i]);
                comps.Add(comp);
            }
            comps.Add(new Name("Name"), new Name(ResourceName()));
            comps.Add(new Name("Type"), new Name("XObject"));
            comps.Add(new Name("Subtype"), new Name("Image"));
            comps.Add(new Name("Width"), new Integer(_width));
            comps.Add(new Name("Height"), new Integer(_height));
            if (_isMask)
            {
                comps.Add(new Name("ImageMask"), new Boolean(true));
            }
            if (streamFilter != StreamFilter.NoFilter)
            {
                Array filters = new Array();
                filters.Shrink = true;
                // ASCII85Decode is listed before FlateDecode because PDF readers apply filters in
                // array order, undoing the last encoding first.
                if ((streamFilter & StreamFilter.ASCII85Decode) == StreamFilter.ASCII85Decode)
                {
                    filters.Content.Add(new Name("ASCII85Decode"));
                }
                if ((streamFilter & StreamFilter.FlateDecode) == StreamFilter.FlateDecode)
                {
                    filters.Content.Add(new Name("FlateDecode"));
                }
                comps.Add(new Name("Filter"), filters);
            }
            // Compressor-specific entries follow; a mask image gets no ColorSpace, only its bit
            // depth next to ImageMask.
            if (_compressor is JPEGImageCompressor)
            {
                comps.Add(new Name("Filter"), new Name("DCTDecode"));
                if (!_isMask)
                {
                    comps.Add(new Name("ColorSpace"), new Name("DeviceRGB"));
                }
                comps.Add(new Name("BitsPerComponent"), new Integer(8));
            }
            else if (_compressor is CCITTImageCompressor)
            {
                // CCITT data is described as 1-bit grey with K -1 (pure two-dimensional coding),
                // and the image size is repeated as Columns and Rows.
                comps.Add(new Name("Filter"), new Name("CCITTFaxDecode"));
                if (!_isMask)
                {
                    comps.Add(new Name("ColorSpace"), new Name("DeviceGray"));
                }
                comps.Add(new Name("BitsPerComponent"), new Integer(1));
                Dictionary decodeParms = new Dictionary();
                decodeParms.WrapBound = 1;
                decodeParms.Content.Add(new Name("K"), new Integer(-1));
                decodeParms.Content.Add(new Name("Columns"), new Integer(_width));
                decodeParms.Content.Add(new Name("Rows"), new Integer(_height));
                decodeParms.Content.Add(new Name("EndOfLine"), new Boolean(false));
                decodeParms.Content.Add(new Name("EncodedByteAlign"), new Boolean(false));
                decodeParms.Content.Add(new Name("BlackIs1"), new Boolean(false));
                comps.Add(new Name("DecodeParms"), decodeParms);
            }
            else if (_compressor is FlateRGBImageCompressor)
            {
                if (!_isMask)
                {
                    comps.Add(new Name("ColorSpace"), new Name("DeviceRGB"));
                }
                comps.Add(new Name("BitsPerComponent"), new Integer(8));
            }
            else if (_compressor is FlateGreyImageCompressor)
            {
                if (!_isMask)
                {
                    comps.Add(new Name("ColorSpace"), new Name("DeviceGray"));
                }
                comps.Add(new Name("BitsPerComponent"), new Integer(8));
            }
            else if (_compressor is FlateBWImageCompressor)
            {
                if (!_isMask)
                {
                    comps.Add(new Name("ColorSpace"), new Name("DeviceGray"));
                }
                comps.Add(new Name("BitsPerComponent"), new Integer(1));
            }
            if (_transparent)
            {
                // A mask image takes precedence; otherwise the transparent color becomes a
                // color-key Mask array of equal min/max pairs, so only that exact color is masked.
                if (_mask != null)
                {
                    comps.Add(new Name("Mask"), new Reference(_mask));
                }
                else
                {
                    int r = _transparentColor.R;
                    int g = _transparentColor.G;
                    int b = _transparentColor.B;
                    Array ary = new Array();
                    // RGB streams get one pair per component, e.g. pure red gives [255 255 0 0 0
                    // 0].
                    if (_compressor is JPEGImageCompressor)
                    {
                        ary.Content.Add(new Integer(r));
                        ary.Content.Add(new Integer(r));
                        ary.Content.Add(new Integer(g));
                        ary.Content.Add(new Integer(g));
                        ary.Content.Add(new Integer(b));
                        ary.Content.Add(new Integer(b));
                    }
                    else if (_compressor is FlateRGBImageCompressor)
                    {
                        ary.Content.Add(new Integer(r));
                        ary.Content.Add(new Integer(r));
                        ary.Content.Add(new Integer(g));
                        ary.Content.Add(new Integer(g));
                        ary.Content.Add(new Integer(b));
                        ary.Content.Add(new Integer(b));
                    }
                    else if (_compressor is FlateGreyImageCompressor)
                    {
                        // Single-channel streams compare against a weighted grey (3R+6G+B)/10 in
                        // integer arithmetic, e.g. red 255,0,0 gives 765/10 = 76.
                        int c = (r * 3 + g * 6 + b) / 10;
                        ary.Content.Add(new Integer(c));
                        ary.Content.Add(new Integer(c));
                    }
                    else if (_compressor is FlateBWImageCompressor)
                    {
                        int c = (r * 3 + g * 6 + b) / 10;
                        ary.Content.Add(new Integer(c));
                        ary.Content.Add(new Integer(c));
                    }
                    if (_compressor is CCITTImageCompressor)
                    {
                        int c = (r * 3 + g * 6 + b) / 10;
                        ary.Content.Add(new Integer(c));
                        ary.Content.Add(new Integer(c));
                    }
                    comps.Add(new Name("Mask"), ary);
                }
            }
            // The dictionary is followed by LF, the stream keyword and CR LF before the data.
            dict.Write(stream);
            stream.Write((byte)0x0A);
            stream.Write("stream");
            stream.Write((byte)0x0D);
            stream.Write((byte)0x0A);
            Encryptor encryptor = stream.Encryptor;
            // With an encryptor the trailing 0x0D is added to the content and encrypted with it;
            // without one it is written in plain form after the data.
            if (encryptor != null)
            {
                _content.Write((byte)0x0D);
                Obmevel.Utils.Encryption.RC4Encryptor rc4 = encryptor.RC4Encryptor;
                byte[] encrypted = rc4.Encrypt(_content.Buffer, _content.Size, encryptor.Key, Encryptor.KeyLength);
                stream.WriteUnchecked(encrypted);
            }
            else
            {
                stream.WriteUnchecked(_content);
                stream.Write((byte)0x0D);
            }
            stream.Write("endstream");
            // The bytes are dropped after writing; with a TempBuffer a later call reloads them
            // through _marker.
            _content = null;
        }
    }
}
