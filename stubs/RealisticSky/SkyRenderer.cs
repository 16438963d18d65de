// Stand-in for the sky renderer (not the renderer, nothing is drawn): the sky's local time.
using UnityEngine;

namespace RealisticSky
{
	public class SkyRenderer : MonoBehaviour
	{
		public LocalTime localTime = new LocalTime();
	}

	public class LocalTime
	{
		public int Second;
	}
}
