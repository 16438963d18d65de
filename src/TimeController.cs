/*
 * Each frame, moves the sky renderer's clock back slowly, and moves it fast backward or forward
 * while the Down or Up arrow key is held.
 */
using UnityEngine;

public class TimeController : MonoBehaviour {

	// Use this for initialization
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// The int cast truncates: at 60 fps, 0.0167 × 100 = 1.67, so one second is taken off per
		// frame; above 100 fps nothing is taken off.
		GetComponent<RealisticSky.SkyRenderer>().localTime.Second -=  (int)(Time.deltaTime * 100);
				
				
		// Rewinds about 50000 sky seconds per real second, for example 833 per frame at 60 fps.
		if (Input.GetKey(KeyCode.DownArrow))
		GetComponent<RealisticSky.SkyRenderer>().localTime.Second -= (int)(Time.deltaTime * 50000);
		
		if (Input.GetKey(KeyCode.UpArrow))
		GetComponent<RealisticSky.SkyRenderer>().localTime.Second += (int)(Time.deltaTime * 50000);
		
	}
}
