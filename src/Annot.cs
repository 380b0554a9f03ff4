namespace Obmevel.PDF
{
	/// <summary>Base of the annotations.</summary>
	public class Annot : Object
	{
	}

	/// <summary>Base of the actions.</summary>
	public class Action : Object
	{
	}
}
