/*
 * Moves this object left each frame at four times the pig animator's speed, scaled by
 * speedMultiplier and frame time.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour {
	
	public GameObject pig;
	
	Animator animator; 
	
	public float speedMultiplier;
	
	Transform t;
	float speed = 1;
	
	void Start ()
	{
		t = GetComponent<Transform>();
		animator = pig.GetComponent<Animator>();
	}
	
	void Update ()
	{
		speed = 4*animator.GetFloat("speed");
		t.Translate(Vector3.left*speed*speedMultiplier*Time.deltaTime);
	}
}
