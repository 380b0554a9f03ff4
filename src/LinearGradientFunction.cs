/*
 * Turns a list of colors and their positions into a PDF Type 0 sampled function of 25 RGB samples.
 * Init fills _gradient by linear interpolation between neighboring colors. WriteBody describes the
 * samples with Domain, Size, Encode and Range and writes them as 8-bit bytes. It then applies the
 * document's Flate and ASCII85 options and writes the stream. Init must run before WriteBody,
 * otherwise no samples are written.
 */
using System.Drawing;
using Obmevel.PDF.Atoms;
using Obmevel.PDF.Utils;

namespace Obmevel.PDF
{
    /// <summary>
    /// 线性渐变函数：使用0型函数实现
    /// </summary>
    public class LinearGradientFunction : Function
    {
        /// <summary>
        /// Colors and positions are paired by index; positions are read as fractions of the 0 to 1
        /// domain.
        /// </summary>
        private Color[] _colors;
        private float[] _positions;
        /// <summary>
        /// Sampled output filled by Init; stays null when the input is rejected.
        /// </summary>
        private Color[] _gradient;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LinearGradientFunction()
        {
            _colors = null;
            _positions = null;
            _gradient = null;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            // Null inputs, fewer than two colors or a length mismatch leave _gradient null, so
            // WriteBody writes no Size, Encode, Range or samples.
            if (_colors == null)
            {
                return;
            }
            if (_positions == null)
            {
                return;
            }
            if (_colors.Length < 2)
            {
                return;
            }
            if (_colors.Length != _positions.Length)
            {
                return;
            }
            // Fixed number of samples in the function.
            int count = 25;
            _gradient = new Color[count];
            int step = 0;
            int loop = 0,
                length = _positions.Length;
            // Each pass either fills one segment or, once all segments are used, fills the rest
            // with the last color, which ends the loop.
            while (step < count)
            {
                if (loop < length - 1)
                {
                    Color color1 = _colors[loop];
                    Color color2 = _colors[loop + 1];
                    // The next color's position picks the sample where this segment ends: with
                    // positions 0, 0.5, 1 the first segment ends at (int)12.5 = 12, the second at
                    // 25.
                    int limit = (int)(_positions[loop + 1] * count);
                    int interval = limit - step;
                    // Guards the division below when two positions map to the same sample; the
                    // fill loop then runs zero times.
                    if (interval == 0)
                    {
                        interval = 1;
                    }
                    // Per-sample step for each channel; red to blue over 25 samples gives dr -10.2
                    // and db 10.2, so sample 24 is about (10, 0, 244).
                    float dr = (color2.R - color1.R) / (float)interval;
                    float dg = (color2.G - color1.G) / (float)interval;
                    float db = (color2.B - color1.B) / (float)interval;
                    float r = color1.R, g = color1.G, b = color1.B;
                    // Channel values are truncated to int as each sample is stored.
                    for (; step < limit; ++step)
                    {
                        _gradient[step] = Color.FromArgb((int)r, (int)g, (int)b);
                        r += dr;
                        g += dg;
                        b += db;
                    }
                    ++loop;
                }
                else
                {
                    // After the last segment the remaining samples take the last color, covering
                    // positions that end before 1.
                    Color color = _colors[loop];
                    for (; step < count; ++step)
                    {
                        _gradient[step] = color;
                    }
                }
            }
        }

        /// <summary>
        /// 颜色列表
        /// </summary>
        public Color[] Colors
        {
            get { return _colors; }
            set { _colors = value; }
        }

        /// <summary>
        /// 颜色区域
        /// </summary>
        public float[] Positions
        {
            get { return _positions; }
            set { _positions = value; }
        }

        /// <summary>
        /// 写入对象主体信息
        /// </summary>
        /// <param name="stream">输出流</param>
        protected override void WriteBody(IOutputStream stream)
        {
            Dictionary dict = new Dictionary();
            dict.WrapBound = 1;

            var comps = dict.Content;
            // Type 0 with 8 bits per sample, so each color component is one byte.
            comps.Add(new Name("FunctionType"), new Integer(0));
            comps.Add(new Name("BitsPerSample"), new Integer(8));
            Array domain = new Array();
            domain.Content.Add(new Integer(0));
            domain.Content.Add(new Integer(1));
            comps.Add(new Name("Domain"), domain);
            if (_gradient != null)
            {
                int count = _gradient.Length;
                Array size = new Array();
                size.Content.Add(new Integer(count));
                comps.Add(new Name("Size"), size);
                // Encode [0 count-1] maps the 0 to 1 input onto sample indexes, here 0 to 24.
                Array encode = new Array();
                encode.Content.Add(new Integer(0));
                encode.Content.Add(new Integer(count - 1));
                comps.Add(new Name("Encode"), encode);
                // Three 0 to 1 pairs, one per RGB output component.
                Array range = new Array();
                range.Content.Add(new Integer(0));
                range.Content.Add(new Integer(1));
                range.Content.Add(new Integer(0));
                range.Content.Add(new Integer(1));
                range.Content.Add(new Integer(0));
                range.Content.Add(new Integer(1));
                comps.Add(new Name("Range"), range);
                // Samples are written as R, G, B bytes, 75 bytes for 25 samples.
                for (int i = 0; i < count; ++i)
                {
                    Color c = _gradient[i];
                    _content.Write(c.R);
                    _content.Write(c.G);
                    _content.Write(c.B);
                }
            }
            StreamFilter streamFilter = StreamFilter.NoFilter;
            // Flate needs both the Compress option and at least 50 bytes; the 75 sample bytes meet
            // the size.
            if ((_document.Options & DocumentOption.Compress) == DocumentOption.Compress && _content.Size >= 50)
            {
                _content = _document.FlateEncoder.Encode(_content);
                streamFilter |= StreamFilter.FlateDecode;
            }
            if ((_document.Options & DocumentOption.Encode) == DocumentOption.Encode)
            {
                // The 0x0D is appended before ASCII85 encoding so it becomes part of the encoded
                // data.
                _content.Write((byte)0x0D);
                _content = _document.ASCII85Encoder.Encode(_content);
                streamFilter |= StreamFilter.ASCII85Decode;
            }
            // One more than the content, to count the 0x0D that is written or encrypted after it.
            comps.Add(new Name("Length"), new Long(_content.Size + 1));
            if (streamFilter != StreamFilter.NoFilter)
            {
                Array filters = new Array();
                filters.Shrink = true;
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
            dict.Write(stream);
            stream.Write((byte)0x0A);
            stream.Write("stream");
            stream.Write((byte)0x0D);
            stream.Write((byte)0x0A);
            // With an encryptor the trailing 0x0D is encrypted along with the data; without one it
            // follows the plain bytes.
            Encryptor encryptor = stream.Encryptor;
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
            // Content is released after writing.
            _content = null;
        }
    }
}
