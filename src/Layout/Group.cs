using System.Drawing;

namespace Obmevel.PDF.Layout
{
	/// <summary>
	/// Represents a block that stacks blocks from top to bottom.
	/// </summary>
	public class Group : Block
	{
		#region Protected Fields
		protected BlockCollection _content;
		#endregion

		#region Public Constructors
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public Group()
		{
			_content = new BlockCollection();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the blocks in the group.
		/// </summary>
		public BlockCollection Content
		{
			get
			{
				return _content;
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds a text block in the group.
		/// </summary>
		public Text.Text AddText()
		{
			return (Text.Text)AddBlock(new Text.Text());
		}

		/// <summary>
		/// Adds an image in the group.
		/// </summary>
		public Image AddImage()
		{
			return (Image)AddBlock(new Image());
		}

		/// <summary>
		/// Adds a table in the group.
		/// </summary>
		public Table.Table AddTable()
		{
			return (Table.Table)AddBlock(new Table.Table());
		}

		/// <summary>
		/// Adds a list in the group.
		/// </summary>
		public List.List AddList()
		{
			return (List.List)AddBlock(new List.List());
		}

		/// <summary>
		/// Adds a grid in the group.
		/// </summary>
		public Grid.Grid AddGrid()
		{
			return (Grid.Grid)AddBlock(new Grid.Grid());
		}

		/// <summary>
		/// Adds a horizontal rule in the group.
		/// </summary>
		public HR AddHR()
		{
			return (HR)AddBlock(new HR());
		}

		/// <summary>
		/// Adds a shape in the group.
		/// </summary>
		public Shape.Shape AddShape()
		{
			return (Shape.Shape)AddBlock(new Shape.Shape());
		}

		/// <summary>
		/// Adds a group in the group.
		/// </summary>
		public Group AddGroup()
		{
			return (Group)AddBlock(new Group());
		}

		/// <summary>
		/// Draws in the specified graphics.
		/// </summary>
		public override void Draw(Graphics graphics)
		{
			Utils.GraphicsState state = graphics.State;

			PointF p = ClientToView(0, 0);
			float x = p.X;
			float y = p.Y;

			graphics.SaveClip(x, y, _width, _height);

			DrawBackground(graphics, x, y, _width, _height, _backColor);
			for (int i = 0, j = _content.Size; i < j; i++)
			{
				_content[i].Draw(graphics);
			}
			DrawBorders(graphics, x, y, _width, _height, _borders);

			graphics.RestoreClip();

			graphics.State = state;
		}

		/// <summary>
		/// Measures the blocks and the height of the group.
		/// </summary>
		public override void Measure(Graphics graphics)
		{
			for (int i = 0, j = _content.Size; i < j; i++)
			{
				Block block = _content[i];
				if (!block.WidthIsFixed)
				{
					float width = _width - (_borders.Left.Width / 2) - (_borders.Right.Width / 2) - _paddings.Left - _paddings.Right - block.Spacings.Left - block.Spacings.Right;
					block.Width = width * block.WidthPercentage / 100;
				}
				block.Measure(graphics);
			}

			float y = Place() + (_borders.Bottom.Width / 2) + _paddings.Bottom;
			if (!_heightIsFixed)
			{
				_height = y;
			}
		}

		/// <summary>
		/// Places the blocks again after the parent has set the height (top-aligned).
		/// </summary>
		public void Align()
		{
			Place();
		}

		/// <summary>
		/// Drops calculated layout data.
		/// </summary>
		public override void DropLayout()
		{
			for (int i = 0, j = _content.Size; i < j; i++)
			{
				_content[i].DropLayout();
			}
			base.DropLayout();
		}
		#endregion

		#region Private Methods
		private Block AddBlock(Block block)
		{
			block.Parent = this;
			block.WidthPercentage = 100;
			_content.Add(block);
			return block;
		}

		// stacks the blocks from the top; returns the bottom of the last one
		private float Place()
		{
			float y = (_borders.Top.Width / 2) + _paddings.Top;
			for (int i = 0, j = _content.Size; i < j; i++)
			{
				Block block = _content[i];
				y += block.Spacings.Top;
				block.Left = (_borders.Left.Width / 2) + _paddings.Left + block.Spacings.Left;
				block.Top = y;
				y += block.Height + block.Spacings.Bottom;
			}
			return y;
		}
		#endregion
	}
}
