/*
 * Direct PDF values, each holding one value and writing its textual form through the
 * IOutputStream.Write overloads, which decide how numbers appear. Reference prints the target
 * object's number and generation, and Rectangle turns an origin and a size into two corners.
 */
using Obmevel.PDF.Utils;

namespace Obmevel.PDF.Atoms
{
	/// <summary>Base of the direct PDF values.</summary>
	public abstract class Atom
	{
		public abstract void Write(IOutputStream stream);
	}

	public class Integer : Atom
	{
		private int _value;

		public Integer(int value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write(_value);
		}
	}

	public class Long : Atom
	{
		private long _value;

		public Long(long value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write(_value);
		}
	}

	public class Flags : Atom
	{
		private ulong _value;

		public Flags(ulong value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write(_value);
		}
	}

	public class Real : Atom
	{
		private float _value;

		public Real(float value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write(_value);
		}
	}

	public class Boolean : Atom
	{
		private bool _value;

		public Boolean(bool value)
		{
			_value = value;
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write(_value);
		}
	}

	/// <summary>An indirect reference "n g R".</summary>
	public class Reference : Atom
	{
		private Obmevel.PDF.Object _value;

		public Reference(Obmevel.PDF.Object value)
		{
			_value = value;
		}

		/// <summary>
		/// Number and Generation are read at write time, so the target must already carry them, as
		/// Document.Add assigns the number; object 5, generation 0, writes "5 0 R".
		/// </summary>
		public override void Write(IOutputStream stream)
		{
			stream.Write(_value.Number);
			stream.Write(' ');
			stream.Write(_value.Generation);
			stream.Write(" R");
		}
	}

	/// <summary>A rectangle [x1 y1 x2 y2].</summary>
	public class Rectangle : Atom
	{
		private float _x1;
		private float _y1;
		private float _x2;
		private float _y2;

		public Rectangle(System.Drawing.RectangleF rect)
			: this(rect.X, rect.Y, rect.Width, rect.Height)
		{
		}

		/// <summary>
		/// For (50, 165, 110, 14) this stores [50 165 160 179]. A negative size is kept as it is,
		/// so x 10 with width -4 gives x2 6.
		/// </summary>
		public Rectangle(float x, float y, float width, float height)
		{
			_x1 = x;
			_y1 = y;
			_x2 = x + width;
			_y2 = y + height;
		}

		public override void Write(IOutputStream stream)
		{
			stream.Write('[');
			stream.Write(_x1);
			stream.Write(' ');
			stream.Write(_y1);
			stream.Write(' ');
			stream.Write(_x2);
			stream.Write(' ');
			stream.Write(_y2);
			stream.Write(']');
		}
	}
}
