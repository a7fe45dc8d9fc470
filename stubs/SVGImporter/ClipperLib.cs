// Stand-in for the polygon clipping library's types (SVGImporter.ClipperLib): an integer point and
// a node of a polygon tree with its children.
using System.Collections.Generic;

namespace SVGImporter.ClipperLib
{
	public struct IntPoint
	{
		public long X;
		public long Y;
	}

	public class PolyNode
	{
		protected internal List<PolyNode> m_Childs = new List<PolyNode>();
	}
}
