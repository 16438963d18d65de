/*
 * Checks what the player sees and hears: the dragon's sound clips, the camera's pitch limits and
 * keys, the sky clock, the fire light and the camera's image-effect chain, each driven by inputs
 * and counted frames. A second class, which uses no scene, triangulates small shapes with Poly2Tri
 * and checks their triangle counts and areas.
 */
using System;
using System.Linq;
using Poly2Tri;
using Poly2Tri.Utility;
using UnityEngine;
using Xunit;

public class PresentationTests : SceneTest
{
	GameObject Cam { get { return scene.Named["Camera"]; } }

	static string[] Clips(AudioSource source) { return source.oneShots.Select(c => c.name).ToArray(); }

	static void AssertLook(Transform t, float pitch, float yaw)
	{
		Assert.Equal(pitch, t.localEulerAngles.x, 1);
		Assert.Equal(yaw, t.localEulerAngles.y, 1);
	}

	[Fact]
	public void RoarFlapsAndMusicPlayTheirClipsInTurn()
	{
		AudioSource[] sources = scene.Dragon.GetComponentsInChildren<AudioSource>();
		// By frame 61 the roar has played once and the flaps alternate; the first music track
		// starts by frame 2976 and the second within 30 frames after that.
		Hold("Roar");
		Hold("Fly");
		Frames(61);
		Assert.Equal(new[] { "roar" }, Clips(sources[1]));
		Assert.Equal(new[] { "flap1", "flap2", "flap1" }, Clips(sources[2]));
		Frames(2915);
		Assert.Equal(new[] { "track1" }, Clips(sources[3]));
		Frames(30);
		Assert.Equal(new[] { "track1", "track2" }, Clips(sources[3]));
	}

	[Fact]
	public void CameraLooksUpAndDownWithinItsPitchLimitsUnlessFrozenOrOff()
	{
		Transform cam = Cam.transform;
		// Mouse X turns the body, and not the camera on it again.
		Input.SetAxis("Mouse X", 1f);
		// Five frames at Mouse Y 1 stop at pitch 300, that is minus 60, and nine frames at -1 stop
		// at 60, the other limit.
		Input.SetAxis("Mouse Y", 1f);
		Frames(5);
		AssertLook(cam, 300, 0);
		Input.SetAxis("Mouse X", 0f);
		Input.SetAxis("Mouse Y", -1f);
		Frames(9);
		AssertLook(cam, 60, 0);
		Input.SetAxis("Mouse Y", 1f);
		Input.SetKey(KeyCode.F, true);
		Frames(2);
		Input.SetKey(KeyCode.F, false);
		Input.SetKey(KeyCode.M, true);
		Frames(2);
		AssertLook(cam, 60, 0);
		Input.SetKey(KeyCode.M, false);
		Frames(1);
		Input.SetKey(KeyCode.M, true);
		Frames(1);
		AssertLook(cam, 45, 0);
	}

	[Fact]
	public void SkyTimeRunsBackAndTheArrowsMoveIt()
	{
		RealisticSky.LocalTime time = scene.Sky.GetComponent<RealisticSky.SkyRenderer>().localTime;
		// Each frame moves the clock back 2 seconds, and a held arrow shifts it 1000 more: -2,
		// then -1004, then -1004 - 2 + 1000 = -6.
		int second = time.Second;
		Frames(1);
		Assert.Equal(second - 2, time.Second);
		Input.SetKey(KeyCode.DownArrow, true);
		Frames(1);
		Assert.Equal(second - 1004, time.Second);
		Input.SetKey(KeyCode.DownArrow, false);
		Input.SetKey(KeyCode.UpArrow, true);
		Frames(1);
		Assert.Equal(second - 6, time.Second);
	}

	[Fact]
	public void FireLightSettlesBetweenItsBounds()
	{
		Hold("Fire2");
		Frames(3);
		Light light = Named("FirePuff(Clone)")[0].GetComponent<Light>();
		// Starting from 0, 30 frames bring the intensity to within 0.6 ± 0.055.
		light.intensity = 0f;
		Frames(30);
		Assert.InRange(light.intensity, 0.545f, 0.655f);
	}

	[Fact]
	public void ImageEffectsSetTheirValuesAndBlitInTurnWithANewMaterialAfterDisabling()
	{
		Texture gray = new Texture(), ramp = new Texture();
		Cam.GetComponent<GrayscaleEffect>().textureRamp = gray;
		Cam.GetComponent<GrayscaleEffect>().rampOffset = 0.3f;
		Cam.GetComponent<ColorCorrectionEffect>().textureRamp = ramp;
		Frames(1);
		// Following the sources back from the camera's target gives the blit order Grayscale,
		// ColorCorrection, EdgeDetect; the first source, the camera's own image, has no material.
		RenderTexture edges = Cam.GetComponent<Camera>().targetTexture;
		var colors = (RenderTexture)edges.source;
		var grays = (RenderTexture)colors.source;
		Assert.Equal(new[] { "EdgeDetect", "ColorCorrection", "Grayscale" }, new[] { edges, colors, grays }.Select(r => r.material.shader.name));
		Assert.Null(((RenderTexture)grays.source).material);
		Assert.Equal(0.04f, edges.material.GetFloat("_Treshold"), 5);
		Assert.Same(ramp, colors.material.GetTexture("_RampTex"));
		Assert.Same(gray, grays.material.GetTexture("_RampTex"));
		Assert.Equal(0.3f, grays.material.GetFloat("_RampOffset"));
		EdgeDetectEffect edge = Cam.GetComponent<EdgeDetectEffect>();
		// Turning the edge effect off and on makes it build a new material on the next frame.
		edge.enabled = false;
		edge.enabled = true;
		Frames(1);
		Assert.NotSame(edges.material, Cam.GetComponent<Camera>().targetTexture.material);
	}

	[Fact]
	public void AnImageEffectWithAnUnsupportedShaderDisablesItself()
	{
		// Instantiate keeps references to objects outside the cloned tree, so the clone's effect
		// shares this shader and disables itself within one frame.
		scene.NetworkedDragon.GetComponentInChildren<EdgeDetectEffect>().shader.isSupported = false;
		var clone = (GameObject)UnityEngine.Object.Instantiate(scene.NetworkedDragon, Vector3.zero, Quaternion.identity);
		Frames(1);
		Assert.False(clone.GetComponentInChildren<EdgeDetectEffect>().enabled);
	}
}

public class TriangulationTests
{
	static Point2D P(double x, double y) { return new Point2D(x, y); }

	/// <summary>
	/// Each triangle counts half the absolute cross product of its two edges from the first point:
	/// (0,0), (1,0), (1,1) gives |1·1 − 1·0| / 2 = 0.5.
	/// </summary>
	static double Area(ITriangulatable t)
	{
		return t.Triangles.Sum(d => Math.Abs((d.Points[1].X - d.Points[0].X) * (d.Points[2].Y - d.Points[0].Y) - (d.Points[2].X - d.Points[0].X) * (d.Points[1].Y - d.Points[0].Y)) / 2);
	}

	[Fact]
	public void P2TTriangulatesPolygonsPointSetsAndConstraints()
	{
		var square = new Polygon(new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 1) });
		P2T.Triangulate(square);
		Assert.Equal(2, square.Triangles.Count);
		Assert.Equal(1, Area(square), 6);

		var points = new PointSet(new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 1), P(0.5, 0.5) });
		P2T.Triangulate(points);
		Assert.Equal(4, points.Triangles.Count);
		Assert.Equal(1, Area(points), 6);

		// The Delaunay diagonal runs top to bottom; the constraint keeps the left-right one.
		var kite = new ConstrainedPointSet(new[] { P(-2, 0), P(2, 0), P(0, 1), P(0, -1) }, new[] { 0, 1 });
		P2T.Triangulate(kite);
		// Diagonals of 4 and 2 give the kite an area of 4 · 2 / 2 = 4; constraint indices 0 and 1
		// are the edge from (-2,0) to (2,0).
		Assert.Equal(4, Area(kite), 6);
		Assert.All(kite.Triangles, d => Assert.True(d.Points.All(p => p.Y >= 0) || d.Points.All(p => p.Y <= 0)));

		var set = new PolygonSet();
		set.Add(new Polygon(new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 1) }));
		set.Add(new Polygon(new[] { P(2, 0), P(3, 0), P(2, 1) }));
		P2T.Triangulate(set);
		Assert.Equal(new[] { 2, 1 }, set.Polygons.Select(p => p.Triangles.Count));
	}
}
