using System;
using Obmevel.PDF.Layout.Text.Atoms;

namespace Obmevel.PDF.Layout.Text.Atoms
{
	/// <summary>
	/// Represents common atom.
	/// </summary>
	public class Atom
	{
		#region Protected Fields
		protected AtomType _type;
		protected Hyperlink _hyperlink;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Atom()
		{
			// Subclasses set their own Type in their constructors. A null hyperlink means the atom
			// has no link.
			_type = AtomType.Default;
			_hyperlink = null;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the type of the atom.
		/// </summary>
		public AtomType Type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Gets or sets the hyperlink of the atom.
		/// </summary>
		public Hyperlink Hyperlink
		{
			get
			{
				return _hyperlink;
			}
			set
			{
				_hyperlink = value;
			}
		}
		#endregion
	}
}
