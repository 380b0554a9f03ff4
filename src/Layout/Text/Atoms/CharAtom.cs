using System;

namespace Obmevel.PDF.Layout.Text.Atoms
{
	/// <summary>
	/// Represents char atom.
	/// </summary>
	public class CharAtom : Atom
	{
		#region Private Fields
		private char _ch;
		private Style _style;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public CharAtom()
			: this(' ', null, null)
		{
		}

		/// <summary>
		/// Constructs an instance with a char, a style.
		/// </summary>
		public CharAtom(char ch, Style style)
			: this(ch, style, null)
		{
		}

		/// <summary>
		/// Constructs an instance with a char, a style, a text anchor.
		/// </summary>
		public CharAtom(char ch, Style style, Hyperlink hyperlink)
		{
			// Type is set to Char so that code reading an atom's Type can cast it to CharAtom. The
			// parameterless constructor gives a space with a null style.
			_type = AtomType.Char;
			_ch = ch;
			_style = style;
			_hyperlink = hyperlink;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the char text.
		/// </summary>
		public char Char
		{
			get
			{
				return _ch;
			}
			set
			{
				_ch = value;
			}
		}

		/// <summary>
		/// Gets or sets the style of the atom.
		/// </summary>
		public Style Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
			}
		}
		#endregion
	}
}
