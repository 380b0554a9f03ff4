/*
 * Holds six viewer display flags and, when the object is written, emits them as a dictionary that
 * maps each flag's name to a boolean.
 */
using Obmevel.PDF.Atoms;

namespace Obmevel.PDF
{
	/// <summary>How a viewer shows the document.</summary>
	public class ViewerPreferences : Object
	{
		/// <summary>
		/// Each flag starts false, as no field is initialised, and is written out whatever its
		/// value.
		/// </summary>
		private bool _hideToolbar;
		private bool _hideMenubar;
		private bool _hideWindowUI;
		private bool _fitWindow;
		private bool _centerWindow;
		private bool _displayDocTitle;

		public bool HideToolbar
		{
			get { return _hideToolbar; }
			set { _hideToolbar = value; }
		}

		public bool HideMenubar
		{
			get { return _hideMenubar; }
			set { _hideMenubar = value; }
		}

		public bool HideWindowUI
		{
			get { return _hideWindowUI; }
			set { _hideWindowUI = value; }
		}

		public bool FitWindow
		{
			get { return _fitWindow; }
			set { _fitWindow = value; }
		}

		public bool CenterWindow
		{
			get { return _centerWindow; }
			set { _centerWindow = value; }
		}

		public bool DisplayDocTitle
		{
			get { return _displayDocTitle; }
			set { _displayDocTitle = value; }
		}

		protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
		{
			// A new dictionary is built on every write, so property changes made after one write
			// appear in the next. Every flag is added, false ones included, under a name matching
			// its property.
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;
			Dictionary.EntryCollection dictContent = dict.Content;
			dictContent.Add(new Name("HideToolbar"), new Atoms.Boolean(_hideToolbar));
			dictContent.Add(new Name("HideMenubar"), new Atoms.Boolean(_hideMenubar));
			dictContent.Add(new Name("HideWindowUI"), new Atoms.Boolean(_hideWindowUI));
			dictContent.Add(new Name("FitWindow"), new Atoms.Boolean(_fitWindow));
			dictContent.Add(new Name("CenterWindow"), new Atoms.Boolean(_centerWindow));
			dictContent.Add(new Name("DisplayDocTitle"), new Atoms.Boolean(_displayDocTitle));
			// The body consists of this dictionary alone.
			dict.Write(stream);
		}
	}
}
