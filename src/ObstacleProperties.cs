/*
 * Holds each obstacle's damage, slowdown and skip rules. Every obstacle is destroyed 60 seconds
 * after Start, or DestroyDelay seconds after a counted hit.
 */
using UnityEngine;

// Attach to obstacle
public class ObstacleProperties : MonoBehaviour {
	public int HitDamage ;
	public int DestroyDelay ;
	public bool alreadyHit;
	
	public float slowdownAmout;
	
	public bool skipByJumping; 
	public bool skipBySliding; 
	
	public bool EnableRigidBodyOnCollision ;
	
	Rigidbody rb;

	public void enableKillSequence()
	{
			Destroy(gameObject, DestroyDelay);
	}
	
	public void naturalDespawn()
	{
			Destroy(gameObject, 60); // spawned quite far away
	}
	
	void Start()
	{
		rb = GetComponent<Rigidbody>();	
		naturalDespawn();
	}
	
	void Update()
	{
		if (alreadyHit && EnableRigidBodyOnCollision )
		{			
			// Once the constraints are cleared this check fails, so the push is applied only in
			// the first Update after the hit.
			if (rb.constraints != RigidbodyConstraints.None) 
			{
				rb.constraints = RigidbodyConstraints.None;
				rb.AddExplosionForce(2,transform.position + Vector3.left,3); // blow on collision
				
			}
			
		}
	}
  
}
