// Stand-in for the polygon clipping library's types (SVGImporter.ClipperLib): an integer point and
// a node of a polygon tree with its children.
using System.Collections.Generic;

namespace SVGImporter.ClipperLib
{
	public struct IntPoint
	{
		public long X;
		public long Y;
		public IntPoint(long x, long y) { X = x; Y = y; }
	}

	public class PolyNode
	{
		protected internal List<PolyNode> m_Childs = new List<PolyNode>();
		public List<IntPoint> Contour = new List<IntPoint>();
		public int ChildCount { get { return m_Childs.Count; } }
	}
}
