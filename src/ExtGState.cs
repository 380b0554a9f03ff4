using System;
using Obmevel.PDF.Utils;
using Obmevel.PDF.Atoms;
namespace Obmevel.PDF
{
	/// <summary>Graphics state parameter.</summary>
	/// <remarks>This class holds graphics state parameters responsible for controling fill and stroke operations
	/// in PDF.</remarks>
	public class ExtGState : Object
	{
		/// <summary>Constructor.</summary>
		public ExtGState():this(0)
		{
			// nothing to be done here
		}
		/// <summary>Constructor, initializes index.</summary>
		/// <param name="index">The graphics state parameter index number.</param>
		public ExtGState(int index) : base()
		{
			// The default constructor passes index 0.
			_index=index;
			// Both opacities start at 1, fully opaque, so a new state changes nothing until they
			// are set.
			_strokeOpacity=1f;
			_nonstrokeOpacity=1f;
		}
		/// <summary>Gets or sets opacity during stroke operations.</summary>
		public float StrokeOpacity
		{
			get
			{
				return _strokeOpacity;
			}
			set
			{
				_strokeOpacity=value;
			}
		}
		/// <summary>Gets or sets opacity during non-stroke operations (including fill operations).</summary>
		public float NonstrokeOpacity
		{
			get
			{
				return _nonstrokeOpacity;
			}
			set
			{
				_nonstrokeOpacity=value;
			}
		}
		/// <summary>Gets or sets the index number of this graphics state parameter.</summary>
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
		/// <summary>Returns the resource name string.</summary>
		/// <remarks> The resource name is derived from the index number of this graphics state parameter.</remarks>
		/// <returns>The resourece name string.</returns>
		public string ResourceName()
		{
			// For example, index 3 gives "GS3". Two states with the same index produce the same
			// resource name.
			return "GS"+_index.ToString();
		}
		/// <summary>Write entry object to an output stream.</summary>
		/// <param name="stream">The output stream object.</param>
		protected override void WriteBody(IOutputStream stream)
		{
			Dictionary dictionary=new Dictionary();
			dictionary.WrapBound=1;
			Dictionary.EntryCollection entries=dictionary.Content;
			entries.Add(new Name("Type"),new Name("ExtGState"));
			// CA holds the stroke opacity and ca the non-stroke opacity. Both values are written
			// as set, without clamping.
			entries.Add(new Name("CA"),new Real(_strokeOpacity));
			entries.Add(new Name("ca"),new Real(_nonstrokeOpacity));
			dictionary.Write(stream);
		}

		private int _index;
		private float _strokeOpacity;
		private float _nonstrokeOpacity;
	}
}
