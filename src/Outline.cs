/*
 * Represents a PDF outline node. A node with no Parent writes itself as the outline root, and any
 * other node writes its title, parent and destination. Children live in an OutlineCollection whose
 * Owner is this node. Sibling links are found at write time by looking the node up in its parent's
 * collection.
 */
using Obmevel.PDF.Atoms;

namespace Obmevel.PDF
{
	public class Outline : Object
	{
		private string _title;
		private Destination _destination;
		private bool _opened;
		private Outline _parent;
		private OutlineCollection _content;

		public Outline() : this("", null, false)
		{
		}

		public Outline(string title, Destination destination, bool opened)
		{
			_title = title;
			_destination = destination;
			_opened = opened;
			_parent = null;
			_content = new OutlineCollection();
			_content.Owner = this;
		}

		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		public Destination Destination
		{
			get { return _destination; }
			set { _destination = value; }
		}

		public bool Opened
		{
			get { return _opened; }
			set { _opened = value; }
		}

		/// <summary>
		/// Counts the entries shown under this node: each child counts one, plus its own Count when
		/// it is opened and has children. For example, an opened child with two leaf children plus
		/// one closed child give 4, which becomes -4 if this node is closed.
		/// </summary>
		public int Count
		{
			get
			{
				int count = 0;
				for (int i = 0, iend = _content.Size; i < iend; i++)
				{
					Outline outline = _content[i];
					if (outline.Opened == false || outline.Content.Size == 0)
						count += 1;
					else
						count += 1 + outline.Count;
				}
				if (_opened == false)
					count = -count;
				return count;
			}
		}

		public Outline Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		public OutlineCollection Content
		{
			get { return _content; }
			set { _content = value; }
		}

		protected override void WriteBody(Obmevel.PDF.Utils.IOutputStream stream)
		{
			Dictionary dict = new Dictionary();
			dict.WrapBound = 1;
			Dictionary.EntryCollection dictContent = dict.Content;
			if (_parent == null)
			{
				dictContent.Add(new Name("Type"), new Name("Outlines"));
			}
			else
			{
				dictContent.Add(new Name("Title"), new Atoms.String(_title));
				dictContent.Add(new Name("Parent"), new Reference(_parent));
				if (_destination != null)
					dictContent.Add(new Name("Dest"), _destination);
			}
			{
				int size = _content.Size;
				if (size > 0)
				{
					dictContent.Add(new Name("First"), new Reference(_content[0]));
					dictContent.Add(new Name("Last"), new Reference(_content[size - 1]));
				}
				int count = Count;
				if (_parent != null)
				{
					size = _parent.Content.Size;
					int index = _parent.Content.IndexOf(this);
					// A node that is not in its parent's collection gets neither /Prev nor /Next.
					if (index != -1)
					{
						if (index > 0)
							dictContent.Add(new Name("Prev"), new Reference(_parent.Content[index - 1]));
						if (index < size - 1)
							dictContent.Add(new Name("Next"), new Reference(_parent.Content[index + 1]));
					}
					if (count != 0)
						dictContent.Add(new Name("Count"), new Atoms.Integer(count));
				}
				else
				{
					// The root's /Count is written as a positive total, while an item keeps its
					// sign; in PDF a negative count marks a closed item.
					if (count < 0)
						count = -count;
					if (count != 0)
						dictContent.Add(new Name("Count"), new Atoms.Integer(count));
				}
			}
			dict.Write(stream);
		}
	}
}
