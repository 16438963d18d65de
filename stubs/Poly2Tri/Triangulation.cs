// Stand-in for the rest of the Poly2Tri library, triangulating through NetTopologySuite.
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Triangulate.Polygon;
using Poly2Tri.Utility;

namespace Poly2Tri
{
	public enum TriangulationAlgorithm { DTSweep }

	public abstract class TriangulationContext
	{
		public abstract TriangulationAlgorithm Algorithm { get; }
		public ITriangulatable Triangulatable { get; private set; }
		public virtual void PrepareTriangulation( ITriangulatable t ) { Triangulatable = t; }
	}

	public class DTSweepContext : TriangulationContext
	{
		public override TriangulationAlgorithm Algorithm => TriangulationAlgorithm.DTSweep;
	}

	public static class DTSweep
	{
		static readonly GeometryFactory Factory = new GeometryFactory();

		public static void Triangulate( DTSweepContext tcx )
		{
			var t = tcx.Triangulatable;
			if( t is Polygon p )
			{
				var ring = p.Points.Select( Coord ).Append( Coord( p.Points[0] ) ).ToArray();
				var result = ConstrainedDelaunayTriangulator.Triangulate( Factory.CreatePolygon( ring ) );
				p.Triangles = ToTriangles( result, p.Points );
			}
			else if( t is ConstrainedPointSet cps )
			{
				// NetTopologySuite's conforming triangulation may split a constrained edge with
				// added points, which come back as new Point2D objects, whereas Poly2Tri's
				// constrained sweep keeps to the given points.
				var b = new ConformingDelaunayTriangulationBuilder();
				var sites = cps.Points.Select( Coord ).ToArray();
				var lines = new List<LineString>();
				for( int i = 0; i + 1 < cps.EdgeIndex.Count; i += 2 )
					lines.Add( Factory.CreateLineString( new[] { sites[cps.EdgeIndex[i]], sites[cps.EdgeIndex[i + 1]] } ) );
				b.SetSites( Factory.CreateMultiPointFromCoords( sites ) );
				b.Constraints = Factory.CreateMultiLineString( lines.ToArray() );
				cps.Triangles = ToTriangles( b.GetTriangles( Factory ), cps.Points );
			}
			else if( t is PointSet ps )
			{
				var b = new DelaunayTriangulationBuilder();
				b.SetSites( ps.Points.Select( Coord ).ToArray() );
				ps.Triangles = ToTriangles( b.GetTriangles( Factory ), ps.Points );
			}
		}

		static Coordinate Coord( Point2D p ) => new Coordinate( p.X, p.Y );

		// NTS triangles to DelaunayTriangles on the caller's points (new ones for added points).
		static IList<DelaunayTriangle> ToTriangles( Geometry g, IList<Point2D> points )
		{
			var map = new Dictionary<Coordinate, Point2D>();
			foreach( var pt in points )
				map.TryAdd( Coord( pt ), pt );
			Point2D Get( Coordinate c ) => map.TryGetValue( c, out var pt ) ? pt : map[c] = new Point2D( c.X, c.Y );

			var list = new List<DelaunayTriangle>();
			for( int i = 0; i < g.NumGeometries; i++ )
			{
				var c = g.GetGeometryN( i ).Coordinates;
				list.Add( new DelaunayTriangle( Get( c[0] ), Get( c[1] ), Get( c[2] ) ) );
			}
			return list;
		}
	}
}
