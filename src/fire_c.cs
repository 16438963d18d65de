using UnityEngine;

public class fire_c : MonoBehaviour {
	
	float t = 0f;
	float rnd = 0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
			// A new target is picked every 0.1 s.
			t+= Time.deltaTime*10f;
			if(t >= 1f)
			{
				t =0f;
				rnd = Random.Range(0.55f, 0.65f);
			}
			
			// Intensity closes a fifth of the gap per frame.
			light.intensity += (rnd-light.intensity)/5f;
	
	}
}
