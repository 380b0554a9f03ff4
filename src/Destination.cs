using System;

namespace Obmevel.PDF
{
	// explicit destinations: issue 6
	public class Destination : Atoms.Atom
	{
		public override void Write(Obmevel.PDF.Utils.IOutputStream stream) { throw new NotImplementedException("issue 6"); }
	}
}
