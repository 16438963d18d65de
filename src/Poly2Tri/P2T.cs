/*
 * Static entry point for triangulation: each overload builds a context for an algorithm, prepares
 * it with the input and hands it to the sweep.
 */
using Poly2Tri.Utility;

namespace Poly2Tri
{
	public static class P2T
	{
		static TriangulationAlgorithm _defaultAlgorithm = TriangulationAlgorithm.DTSweep;

		public static void Triangulate( PolygonSet ps ){
			foreach( var p in ps.Polygons )
				Triangulate( p );
		}
		public static void Triangulate( Polygon p )
		{
			Triangulate( _defaultAlgorithm, p );
		}

		public static void Triangulate( ConstrainedPointSet cps )
		{
			Triangulate( _defaultAlgorithm, cps );
		}

		public static void Triangulate( PointSet ps )
		{
			Triangulate( _defaultAlgorithm, ps );
		}
		
		public static TriangulationContext CreateContext( TriangulationAlgorithm algorithm )
		{
			// Every algorithm value falls to the default branch, so a DTSweepContext is returned
			// whatever is passed.
			switch( algorithm )
			{
				default:
			    return new DTSweepContext();
			}
		}

		public static void Triangulate( TriangulationAlgorithm algorithm, ITriangulatable t )
		{
			TriangulationContext tcx = CreateContext( algorithm );
			// The context must be prepared with the input before the sweep runs on it.
			tcx.PrepareTriangulation( t );
			Triangulate(tcx);
		}

		public static void Triangulate( TriangulationContext tcx )
		{
			switch( tcx.Algorithm )
			{
				default:
					DTSweep.Triangulate( (DTSweepContext)tcx );
					break;
			}
		}

		public static void Warmup()
		{
		}
	}
}
