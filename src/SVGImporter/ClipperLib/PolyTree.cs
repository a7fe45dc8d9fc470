using System.Collections.Generic;


namespace SVGImporter.ClipperLib
{
  /// <summary>
  /// Point with double coordinates; the IntPoint overload converts the integers to double.
  /// </summary>
  public struct DoublePoint
  {
    public double X;
    public double Y;

    public DoublePoint(double x = 0, double y = 0) { X = x; Y = y; }
    public DoublePoint(DoublePoint dp) { X = dp.X; Y = dp.Y; }
    public DoublePoint(IntPoint ip) { X = ip.X; Y = ip.Y; }
  }

    /// <summary>
    /// Root of a clipping result; it holds every node in m_AllPolys and is itself the invisible
    /// outer node.
    /// </summary>
    public class PolyTree : PolyNode //PolyNodes returned in a PolyTree are owned by that tree
    {
        internal List<PolyNode> m_AllPolys = new List<PolyNode>();

        ~PolyTree(){Clear();}

        //The public Clear method allows many sequential operations (eg. with ExecuteInternal)
        //without the overhead of Tree destruction & construction.
        public void Clear()
        {
            // Each slot is set to null before the list is cleared.
            for (int i = 0; i < m_AllPolys.Count; i++)
                m_AllPolys[i] = null;
            m_AllPolys.Clear();
            m_Childs.Clear();
        }
        //GetFirst() is equivalent with .NET's List.First property
        public PolyNode GetFirst()
        {
            // Returns null when the tree has no top-level nodes.
            if (m_Childs.Count > 0)
                return m_Childs[0];
            else
                return null;
        }
        //Total - the total number of nodes - including the invisible outer polygon node
        public int Total
        {
            // Counts all nodes, not only the direct children.
            get { return m_AllPolys.Count; }
        }
    } //end PolyTree

} //end ClipperLib namespace
