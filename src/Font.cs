using System;
using System.Drawing;
using Obmevel.PDF.Utils;
using Obmevel.PDF.Atoms;
namespace Obmevel.PDF
{
	/// <summary>Basic font class.</summary>
	public class Font : Object
	{
		/// <summary>Constructor.</summary>
		/// <remarks>This class shoud be used only as a base class for fonts.</remarks>
		public Font():this(0)
		{
			// nothing to be done here
		}
		/// <summary>Constructor, initializes index.</summary>
		/// <param name="index">The font index number.</param>
		public Font(int index) : base()
		{
			// The base type is TrueType; derived classes set _type to their own.
			_type=FontType.TrueType;
			_internalFont=null;
			_localFont=null;
			_name=null;
			_internalName=null;
			_localName=null;
			// Size and metrics stay 0 until they are set, usually by a derived class.
			_size=0;
			_ascent=0;
			_descent=0;
			_height=0;
			_style=FontStyle.Regular;
			_internalStyle=FontStyle.Regular;
			_localStyle=FontStyle.Regular;
			_index=index;
			_embeded=false;
			// Each font owns its own reference collection.
			_references=new FontReferenceCollection();
			// -1 means no reference is selected, so ResourceName() returns the plain font name.
			_referenceIndex=-1;
			_symbolic=false;
			_corrupted=false;
		}
		/// <summary>Initializes subordinate objects of the font.</summary>
		/// <remarks>This stuff must be done by inherited class.</remarks>
		public virtual void Init()
		{
			// nothing to be done here
		}
		/// <summary>Gets type of the font.</summary>
		public FontType Type
		{
			get
			{
				return _type;
			}
		}
		/// <summary>Gets or sets the GDI+ font.</summary>
		public System.Drawing.Font InternalFont
		{
			// The GDI+ font is held by reference and not copied.
			get
			{
				return _internalFont;
			}
			set
			{
				_internalFont=value;
			}
		}
		/// <summary>Gets or sets the local font.</summary>
		public LocalFont LocalFont
		{
			get
			{
				return _localFont;
			}
			set
			{
				_localFont=value;
			}
		}
		/// <summary>Gets or sets the external name of the font.</summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name=value;
			}
		}
		/// <summary>Gets or sets the name of the internal GDI+ font.</summary>
		public string InternalName
		{
			get
			{
				return _internalName;
			}
			set
			{
				_internalName=value;
			}
		}
		/// <summary>Gets or sets the name of the local font.</summary>
		public string LocalName
		{
			get
			{
				return _localName;
			}
			set
			{
				_localName=value;
			}
		}
		/// <summary>Gets or sets the font size.</summary>
		public float Size
		{
			get
			{
				return _size;
			}
			set
			{
				_size=value;
			}
		}
		/// <summary>Gets or sets the font ascent.</summary>
		public float Ascent
		{
			get
			{
				return _ascent;
			}
			set
			{
				_ascent=value;
			}
		}
		/// <summary>Gets or sets the font descent.</summary>
		public float Descent
		{
			get
			{
				return _descent;
			}
			set
			{
				_descent=value;
			}
		}
		/// <summary>Gets or sets the font height.</summary>
		public float Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height=value;
			}
		}
		/// <summary>Gets or sets the font style.</summary>
		public System.Drawing.FontStyle Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style=value;
			}
		}
		/// <summary>Gets or sets the internal GDI+ font style.</summary>
		public System.Drawing.FontStyle InternalStyle
		{
			get
			{
				return _internalStyle;
			}
			set
			{
				_internalStyle=value;
			}
		}
		/// <summary>Gets or sets the local font style.</summary>
		public System.Drawing.FontStyle LocalStyle
		{
			get
			{
				return _localStyle;
			}
			set
			{
				_localStyle=value;
			}
		}
		/// <summary>Gets or sets the index number of font.</summary>
		public int Index
		{
			get
			{
				return _index;
			}
			set
			{
				_index=value;
			}
		}
		/// <summary>Gets the font reference collection.</summary>
		public FontReferenceCollection References
		{
			get
			{
				return _references;
			}
		}
		/// <summary>Gets or sets index number of a font reference in font reference collection.</summary>
		/// <remarks>This property is used by PDF document API and is of no use in editing existing documents.</remarks>
		public int ReferenceIndex
		{
			get
			{
				return _referenceIndex;
			}
			set
			{
				_referenceIndex=value;
			}
		}
		/// <summary>Gets or sets embeding property of the font.</summary>
		public bool Embeded
		{
			get
			{
				return _embeded;
			}
			set
			{
				_embeded=value;
			}
		}
		/// <summary>Embeds the font.</summary>
		/// <remarks>This procedure allows for exact replica of the external font in the users machine.
		/// The operation must be implemented by inherited class.</remarks>
		public virtual void Embed()
		{
			// nothing to be done here
		}
		/// <summary>Gets symbolic property of the font.</summary>
		/// <remarks>Symbolic property is activated when the font is the Symbol font.</remarks>
		public bool Symbolic
		{
			get
			{
				// There is no public setter; only derived classes can change this flag.
				return _symbolic;
			}
		}
		/// <summary>Gets corrupted property of the font.</summary>
		/// <remarks>Corrupted property is activated the the font fails to resolve requests for
		/// glyph width, glyph ID, or char code.</remarks>
		public bool Corrupted
		{
			get
			{
				// There is no public setter; only derived classes can change this flag.
				return _corrupted;
			}
		}
		/// <summary>Gets glyph width for a single char.</summary>
		/// <param name="ch">The char to request glyph width for.</param>
		/// <returns>Integer value</returns>
		/// <remarks>This function will be overriden by inherited class.</remarks>
		public virtual int GlyphWidth(char ch)
		{
			// The base class returns 0 for every character; real values come from overrides.
			return 0;
		}
		/// <summary>Gets glyph Id for a single char.</summary>
		/// <param name="ch">The char to request glyph Id for.</param>
		/// <returns>Integer value</returns>
		/// <remarks>This function will be overriden by inherited class.</remarks>
		public virtual int GlyphId(char ch)
		{
			// The base class returns 0 for every character; real values come from overrides.
			return 0;
		}
		/// <summary>Gets char code for a single char.</summary>
		/// <param name="ch">The char to request char code for.</param>
		/// <returns>Integer value</returns>
		/// <remarks>This function will be overriden by inherited class.</remarks>
		public virtual int CharCode(char ch)
		{
			// The base class returns 0 for every character; real values come from overrides.
			return 0;
		}
		/// <summary>Gets resource name string of the current font reference.</summary>
		/// <returns>Resource name string.</returns>
		public string ResourceName()
		{
			return ResourceName(_referenceIndex);
		}
		/// <summary>Gets resource name string of the font by a specified reference index.</summary>
		/// <returns>Resource name string.</returns>
		public string ResourceName(int index)
		{
			// Only a positive index appends the reference name, so 0 and -1 both give the base
			// name. For example, font index 2 with a reference whose Index is 1 gives "F2R1". A
			// positive index must refer to an entry that exists in References.
			if(index>0)
			{
				return "F"+_index.ToString()+_references[index].ResourceName();
			}
			else
			{
				return "F"+_index.ToString();
			}
		}

		protected FontType _type;
		protected System.Drawing.Font _internalFont;
		protected LocalFont _localFont;
		protected string _name;
		protected string _internalName;
		protected string _localName;
		protected float _size;
		protected float _ascent;
		protected float _descent;
		protected float _height;
		protected System.Drawing.FontStyle _style;
		protected System.Drawing.FontStyle _internalStyle;
		protected System.Drawing.FontStyle _localStyle;
		protected int _index;
		protected bool _embeded;
		protected FontReferenceCollection _references;
		protected int _referenceIndex;
		protected bool _symbolic;
		protected bool _corrupted;
	}
}
