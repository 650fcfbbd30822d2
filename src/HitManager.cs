/*
 * Handles the pig's collisions with obstacles. A collision counts only if the obstacle has not
 * been hit yet and the pig's jumping or sliding does not let it pass. A counted hit starts the
 * obstacle's delayed removal, lowers the state machine's speed and takes away health. Update keeps
 * health between 0 and 120 and stops the game once it reaches zero.
 */
using UnityEngine;

public class HitManager : MonoBehaviour {
	StateMachine sm;
	public int hp = 100;
	
	Rigidbody rb;
	void Start ()
	{
		rb = GetComponent<Rigidbody>(); 
		sm = GetComponent<StateMachine>();
	}
	
	void OnCollisionEnter(Collision collision)
	{	
		ObstacleProperties op = collision.gameObject.GetComponent<ObstacleProperties>();
		if (  (op != null) && !op.alreadyHit  )
		{
			if (sm.jumping && op.skipByJumping == true)
			{
				return; // jumped over it
			}
			
			if (sm.sliding && op.skipBySliding == true)
			{
				return; // we skip this
			}
			
			op.alreadyHit = true;
			op.enableKillSequence();
			sm.speed -= op.slowdownAmout;
			
			// Speed is kept above zero, so 0.5 minus a slowdown of 0.8 gives 0.01 instead of -0.3.
			if (sm.speed <= 0) // lower bound
			{
				sm.speed = 0.01f;
			}
			
			hp -= op.HitDamage;
		}
	}
	
	void Update()
	{
		hp = Mathf.Clamp(hp, 0,120);
		if (hp <= 0)
		{
			sm.gameRunning = false;
		}
	}
}
