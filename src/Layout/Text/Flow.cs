using Obmevel.PDF.Layout.Text.Atoms;
using Obmevel.PDF.Layout.Text.Blocks;

namespace Obmevel.PDF.Layout.Text
{
	/// <summary>
	/// Represents a text poured through several areas.
	/// </summary>
	public class Flow : IText
	{
		#region Private Fields
		private Style _style;
		private TextAlignment _alignment;
		private float _interval;
		private Indents _indents;
		private AtomCollection _atoms;
		private AreaCollection _areas;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Flow()
		{
			_alignment = TextAlignment.Left;
			_interval = 0;
			_indents = new Indents();
			_style = Text.DefaultStyle.Clone();
			_atoms = new AtomCollection();
			_areas = new AreaCollection();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the style of content added without one.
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

		public TextAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				_alignment = value;
			}
		}

		/// <summary>
		/// Gets or sets the space between lines.
		/// </summary>
		public float Interval
		{
			get
			{
				return _interval;
			}
			set
			{
				_interval = value;
			}
		}

		public Indents Indents
		{
			get
			{
				return _indents;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Appends an area the text flows into after the areas added before.
		/// </summary>
		public void AddArea(Area area)
		{
			area.Flow = this;
			_areas.Add(area);
		}

		public void AddContent(string text)
		{
			AddContent(text, _style, null);
		}

		public void AddContent(string text, Style style, Hyperlink hyperlink)
		{
			if (text == null) return;
			if (style == null) style = Text.DefaultStyle;
			text = text.Replace("\r\n", "\r");
			text = text.Replace("\n", "\r");
			for (int i = 0, cnt = text.Length; i < cnt; i++)
			{
				_atoms.Add(new CharAtom(text[i], style, hyperlink));
			}
		}

		public void AddRichContent(string text)
		{
			Text.HTMLReader.Read(this, text);
		}

		/// <summary>
		/// Ends the content of the current area: what follows starts in the next area.
		/// </summary>
		public void AddEOP()
		{
			_atoms.Add(new CharAtom('\n', _style));
		}

		/// <summary>
		/// Fills the lines of each area from where the last one stopped.
		/// </summary>
		public void Measure(Graphics graphics)
		{
			UnitCollection units = Utils.ComposeUnits(_atoms, graphics);
			int index = 0;
			for (int i = 0; i < _areas.Size; i++)
			{
				Area area = _areas[i];
				area.ResetScene();
				area.Lines.Clear();
				area.ActiveHeight = 0;
				bool first = index == 0;

				// the units up to the next EOP are wrapped at the width of the area
				UnitCollection rest = new UnitCollection();
				int end = index;
				while (end < units.Size && !(units[end] is EOPSeparator))
				{
					rest.Add(units[end++]);
				}
				LineCollection lines = Text.ComposeLines(rest, area.Scene.Width, first ? _indents.First : 0, _indents.Left, _indents.Right);

				int j = 0;
				for (; j < lines.Size; j++)
				{
					Line line = lines[j];
					float height = j > 0 ? line.Height + _interval : line.Height;
					if (height > area.ResidualHeight) break;
					area.Lines.Add(line);
					area.ActiveHeight += height;
					index += line.Units.Size;
				}
				// all fitted: the area ends a paragraph, and the next area starts after the EOP
				bool last = j == lines.Size;
				if (last && end < units.Size) index = end + 1;

				Utils.Align(area.Lines, area.Scene.Width, _indents, _alignment, first, last);
			}
		}
		#endregion
	}
}
