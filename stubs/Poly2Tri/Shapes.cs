// Stand-in for the rest of the Poly2Tri library, triangulating through NetTopologySuite.
using System.Collections.Generic;
using Poly2Tri.Utility;

namespace Poly2Tri.Utility
{
	public class Point2D
	{
		public double X, Y;
		public Point2D( double x, double y ) { X = x; Y = y; }
	}
}

namespace Poly2Tri
{
	public class DelaunayTriangle
	{
		public readonly Point2D[] Points;
		public DelaunayTriangle( Point2D a, Point2D b, Point2D c ) { Points = new[] { a, b, c }; }
	}

	public interface ITriangulatable
	{
		IList<DelaunayTriangle> Triangles { get; }
	}

	public class Polygon : ITriangulatable
	{
		public IList<Point2D> Points { get; private set; }
		public IList<DelaunayTriangle> Triangles { get; internal set; } = new List<DelaunayTriangle>();
		public Polygon( IList<Point2D> points ) { Points = points; }
	}

	public class PolygonSet
	{
		public List<Polygon> Polygons { get; } = new List<Polygon>();
		public void Add( Polygon p ) { Polygons.Add( p ); }
	}

	public class PointSet : ITriangulatable
	{
		public IList<Point2D> Points { get; private set; }
		public IList<DelaunayTriangle> Triangles { get; internal set; } = new List<DelaunayTriangle>();
		public PointSet( IList<Point2D> points ) { Points = points; }
	}

	public class ConstrainedPointSet : PointSet
	{
		// Pairs of indices into Points: each pair is an edge that must stay.
		public IList<int> EdgeIndex { get; private set; }
		public ConstrainedPointSet( IList<Point2D> points, IEnumerable<int> edgeIndexPairs ) : base( points )
		{
			EdgeIndex = new List<int>( edgeIndexPairs );
		}
	}
}
