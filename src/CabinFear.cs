/*
 * Shakes the object around its starting position and rotation while the light's color is changing.
 * A lagging copy of the color chases the real one, and the gap between them scales a wobble built
 * from summed waves.
 */
using UnityEngine;

public class CabinFear : MonoBehaviour {
	public Light l;
	Color lastC;
	Vector3 initPos;
	Vector3 initRot;

	float Fear(float t){
		float p = 0;

		p += Mathf.Sin (t*2*Mathf.PI*2);
		p += Mathf.Sin (t*2*Mathf.PI*0.7f);
		// Adds a pulse that is positive only where cos²(πt) exceeds 2/3, so Fear ranges from about
		// -2 to 3.
		p += Mathf.Max(0,3*(1f-Mathf.Pow(Mathf.Sin (t*2*Mathf.PI*0.5f),2))-2);

		return p;
	}

	// Use this for initialization
	void Start () {
		initPos = transform.position;
		initRot = transform.localEulerAngles;
		lastC = l.color;
	}
	
	// Update is called once per frame
	void Update () {
		float strengthPos = 0.01f;
		float strengthRot = 0.5f;

		float diff = Mathf.Abs(lastC.r-l.color.r) + Mathf.Abs(lastC.g-l.color.g) + Mathf.Abs(lastC.b-l.color.b);
		// Closes a deltaTime fraction of the gap each frame, so under a steady light diff decays
		// and the shaking stops.
		lastC = Color.Lerp (lastC, l.color, Time.deltaTime);


		transform.position = initPos + 
			new Vector3 (strengthPos * diff * Fear (Time.time), 
						strengthPos * diff * Fear (Time.time + 0.52f), 
						strengthPos * diff * Fear (Time.time + 11));
		transform.localEulerAngles = initRot + 
			2*new Vector3 (strengthRot * diff * Fear (Time.time), 
						strengthRot * diff * Fear (Time.time + 0.52f), 
						strengthRot * diff * Fear (Time.time + 11));
	}
}
