/*
 * Collects the resources that an arena's content stream refers to. Each request for a font, image,
 * extended graphics state or pattern goes to the document held in _document. The returned object
 * is added to this arena's own collection only if it is not already there. Font and image requests
 * also set bits in _procset, which only ever gains flags. A stack of graphics states lets callers
 * save and restore the current state in nested order. AxialShading's Init registers its function
 * with the document, and its WriteBody emits a shading dictionary that refers to that function.
 */
namespace Obmevel.PDF
{
    using System;
    using System.Collections;
    using Obmevel.Utils.Collections;

    /// <summary>
    /// Each resource list holds any object at most once. Lookups are linear scans that compare with
    /// ==, so the cost of registering grows with the length of the list.
    /// </summary>
    public class Arena : Object
    {
        /// <summary>
        /// Width and height start at zero and are exposed only through read-only properties;
        /// nothing in this class assigns them.
        /// </summary>
        protected float _width;
        protected float _height;


        /// <summary>
        /// Combined with |= as fonts and images are requested. It starts at None and is never
        /// cleared here.
        /// </summary>
        protected StreamProcset _procset;


        protected FontCollection _fonts;
        protected ImageCollection _images;
        protected ExtGStateCollection _egStates;
        protected PatternCollection _patterns;
        protected TemplateCollection _templates;

        /// <summary>
        /// Holds the states that were current before each SaveState call; RestoreState pops them in
        /// reverse order.
        /// </summary>
        protected Obmevel.Utils.Collections.Stack _states;

        /// <summary>
        /// The current graphics state. SaveState and RestoreState replace it as a whole object
        /// rather than changing its contents.
        /// </summary>
        protected Obmevel.PDF.Utils.GraphicsState _state;


        protected Stream _stream;


        /// <summary>
        /// Starts null; nothing in this class assigns it, so the Graphics property returns null
        /// here.
        /// </summary>
        protected Obmevel.PDF.Graphics _graphics;

        public Arena()
        {
            _width = 0.0F;
            _height = 0.0F;

            _procset = StreamProcset.None;


            _fonts = new FontCollection();
            _images = new ImageCollection();
            _egStates = new ExtGStateCollection();
            _patterns = new PatternCollection();
            _templates = new TemplateCollection();

            _states = new Obmevel.Utils.Collections.Stack();

            _state = new Obmevel.PDF.Utils.GraphicsState();


            _stream = new Stream();


            _graphics = null;
        }

        public float Width { get { return _width; } }
        public float Height { get { return _height; } }

        public StreamProcset Procset { get { return _procset; } }

        public Obmevel.PDF.Utils.GraphicsState State { get { return _state; } }

        public Stream Stream { get { return _stream; } }

        public Obmevel.PDF.Graphics Graphics { get { return _graphics; } }

        // SaveState
        public void SaveState(Obmevel.PDF.Utils.GraphicsState state)
        {
            // The old state goes on the stack before the new one takes over, so a later
            // RestoreState brings it back. The passed state object itself becomes current.
            _states.Push(_state);
            _state = state;
        }

        // RestoreState
        public Obmevel.PDF.Utils.GraphicsState RestoreState()
        {
            // With an empty stack the current state stays in place and is returned, so a
            // RestoreState without a matching SaveState leaves the state unchanged.
            if (_states.Size > 0)
            {
                _state = (Obmevel.PDF.Utils.GraphicsState)_states.Pop();
            }
            return _state;
        }

        // Font
        public Obmevel.PDF.Font Font(System.Drawing.Font internalFont, bool embed)
        {
            // The document decides which Font object stands for this font; the arena only records
            // that its stream uses it.
            Obmevel.PDF.Font font = _document.Font(internalFont, embed);

            if (font != null)
            {
                int count = 0;
                int size = _fonts.Size;
                bool found = false;
                // The scan stops at the first entry equal to font, so found stays false only when
                // no entry matches.
                while (!found && (count < size))
                {
                    if (font == _fonts[count]) { found = true; }
                    else { count++; }
                }
                // The Text flag is added only on first registration, because a font already in the
                // list set it earlier. A null font from the document registers nothing and is
                // returned as null.
                if (!found)
                {
                    // only register
                    _procset |= StreamProcset.Text;
                    _fonts.Add(font);
                }
            }

            return font;
        }

        public Obmevel.PDF.Font Font(Obmevel.PDF.Utils.LocalFont localFont,
                                     bool embed)
        {
            // Same registration as the System.Drawing overload, but starting from a LocalFont.
            Obmevel.PDF.Font font = _document.Font(localFont, embed);

            if (font != null)
            {
                int count = 0;
                int size = _fonts.Size;
                bool found = false;
                while (!found && (count < size))
                {
                    if (font == _fonts[count]) { found = true; }
                    else { count++; }
                }
                if (!found)
                {
                    // only register
                    _procset |= StreamProcset.Text;
                    _fonts.Add(font);
                }
            }

            return font;
        }

        // Image
        public Obmevel.PDF.Image Image(System.Drawing.Image internalImage,
                                       Obmevel.PDF.Utils.ImageCompressor compressor,
                                       bool cached)
        {
            // Bilevel and greyscale Flate compressors mark the stream as using ImageB. Any other
            // compressor marks ImageC, including a null one, since the is test is false for null.
            // The flag is set before the document call, so it is kept even when no image comes
            // back.
            if ((compressor is Obmevel.PDF.Utils.FlateBWImageCompressor) ||
                (compressor is Obmevel.PDF.Utils.FlateGreyImageCompressor))
            {
                _procset |= StreamProcset.ImageB;
            }
            else
            {
                _procset |= StreamProcset.ImageC;
            }

            Obmevel.PDF.Image img = _document.Image(internalImage,
                                                    compressor,
                                                    cached);

            if (img != null)
            {
                int count = 0;
                int size = _images.Size;
                bool found = false;
                while (!found && (count < size))
                {
                    if (img == _images[count]) { found = true; }
                    else { count++; }
                }
                if (!found)
                {
                    // only register
                    _images.Add(img);
                    // register related mask if any
                    Obmevel.PDF.Image mask = img.Mask;
                    if (mask != null)
                    {
                        _images.Add(mask);
                    }
                }
            }
            return img;
        }

        // ExtGState
        public Obmevel.PDF.ExtGState ExtGState(Obmevel.PDF.Utils.GraphicsState state)
        {
            // Extended graphics states are deduplicated the same way as fonts but set no procset
            // flag.
            Obmevel.PDF.ExtGState eg = _document.ExtGState(state);

            if (eg != null)
            {
                int count = 0;
                int size = _egStates.Size;
                bool found = false;
                while (!found && (count < size))
                {
                    if (eg == _egStates[count]) { found = true; }
                    else { count++; }
                }
                if (!found)
                {
                    _egStates.Add(eg);
                }
            }
            return eg;
        }

        // Pattern
        public Obmevel.PDF.Pattern Pattern(System.Drawing.Brush brush)
        {
            // Same look-up-then-register pattern; patterns leave _procset unchanged.
            Obmevel.PDF.Pattern pt = _document.Pattern(brush);
            if (pt != null)
            {
                int count = 0;
                int size = _patterns.Size;
                bool found = false;
                while (!found && (count < size))
                {
                    if (pt == _patterns[count]) { found = true; }
                    else { count++; }
                }
                if (!found)
                {
                    _patterns.Add(pt);
                }
            }
            return pt;
        }

        // register Template
        public void RegisterTemplate(Obmevel.PDF.Template template)
        {
            // Unlike the other resources, templates are not obtained through the document. The
            // caller supplies the object, and a null template is ignored.
            if (template != null)
            {
                int count = 0;
                int size = _templates.Size;
                bool found = false;
                while (!found && (count < size))
                {
                    if (template == _templates[count]) { found = true; }
                    else { count++; }
                }
                if (!found)
                {
                    _templates.Add(template);
                }
            }
        }
    }

    /// <summary>
    /// Base for shadings: it holds the anti-alias flag, false by default, and an Init hook that
    /// does nothing until a subclass overrides it.
    /// </summary>
    public class Shading : Object
    {
        protected bool _antiAlias;

        public Shading()
        {
            _antiAlias = false;
        }

        // Init (defined in descendants)
        public virtual void Init() { }


        public bool AntiAlias { get { return _antiAlias; } set { _antiAlias = value; } }
    }

    public class AxialShading : Shading
    {
        // the bounding rectangle
        private System.Drawing.RectangleF _coords;

        // function
        private Obmevel.PDF.Function _function;

        /// <summary>
        /// Gives the function this shading's document, initialises it and adds it to the document;
        /// with no function set, nothing happens. WriteBody itself only writes a reference to the
        /// function.
        /// </summary>
        public override void Init()
        {
            if (_function != null)
            {
                _function.Document = _document;
                _function.Init();
                _document.Add(_function);       // register it in document
            }
        }

        public System.Drawing.RectangleF Coords
        {
            get { return _coords; }
            set { _coords = value; }
        }

        public Obmevel.PDF.Function Function
        {
            get { return _function; }
            set { _function = value; }
        }

        // WriteBody
        protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
        {
            // Builds a PDF shading dictionary of ShadingType 2, which is axial shading, in the
            // DeviceRGB colour space.
            Obmevel.PDF.Atoms.Dictionary dictionary =
                new Obmevel.PDF.Atoms.Dictionary();
            dictionary.WrapBound = 1;
            Obmevel.PDF.Atoms.Dictionary.EntryCollection dict = dictionary.Content;
            dict.Add(new Obmevel.PDF.Atoms.Name("ShadingType"),
                     new Obmevel.PDF.Atoms.Integer(2));
            dict.Add(new Obmevel.PDF.Atoms.Name("ColorSpace"),
                     new Obmevel.PDF.Atoms.Name("DeviceRGB"));
            dict.Add(new Obmevel.PDF.Atoms.Name("AntiAlias"),
                     new Obmevel.PDF.Atoms.Boolean(_antiAlias));
            dict.Add(new Obmevel.PDF.Atoms.Name("Coords"),
                     new Obmevel.PDF.Atoms.Rectangle(_coords));
            // The Function entry is left out when no function is set.
            if (_function != null)
            {
                dict.Add(new Obmevel.PDF.Atoms.Name("Function"),
                         new Obmevel.PDF.Atoms.Reference(_function));
            }
            // Extend [true true] makes a PDF viewer continue the end colours past both the start
            // and the end of the axis.
            Obmevel.PDF.Atoms.Array array = new Obmevel.PDF.Atoms.Array();
            array.Content.Add(new Obmevel.PDF.Atoms.Boolean(true));
            array.Content.Add(new Obmevel.PDF.Atoms.Boolean(true));
            dict.Add(new Obmevel.PDF.Atoms.Name("Extend"),
                     array);
            dictionary.Write(stream);
        }
    }
}
