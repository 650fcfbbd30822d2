/*
 * Makes three spawn rolls each physics step while the game runs. The chance of each roll rises as
 * the score grows. At most two obstacles spawn in one step, each on a different one of three
 * tracks, placed at -1, 0 or +1 along forward. The count and the taken-track flags reset at the
 * end of every step.
 */
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour {
	
	public GameObject pig;
	public uint spawnChancePerThousand;
	private uint spawnCountThisUpdate;
	public uint internalDifficultyComponent;
	public GameObject[] pool= new GameObject[2];
	bool t0taken ;
	bool t1taken ;
	bool t2taken ;
	int track;
	void Start ()
	{
		Debug.Log(pool.Length.ToString());
	}
	
	
	void FixedUpdate ()
	{
		// This is integer division, so a score of 100 adds 2 to the chance per thousand.
		internalDifficultyComponent = pig.GetComponent<ScoreCounter>().score/40;
		if (pig.GetComponent<StateMachine>().gameRunning)
		{
			for (uint i = 0; i < 3;i++)
			{
				// The roll runs from 0 to 999, so a chance of c per thousand passes c times in 1000.
				if (Random.Range(0,1000) < (spawnChancePerThousand+internalDifficultyComponent) && spawnCountThisUpdate < 2)
				{
					track = Random.Range(0, 3);
					// A roll that lands on a taken track spawns nothing and is not retried.
					if (track == 0 && t0taken == false  || track == 1 && t1taken == false ||track == 2 && t2taken == false)
					{
						Debug.Log("Instantiated at Track " + track.ToString());
						GameObject ob = Instantiate(pool[Random.Range(0, pool.Length)], transform.position + (Vector3.forward*(track-1)) ,transform.rotation);
						// The pig comes from the BridgeSpawner on this same object, not from this
						// spawner's pig field.
						ob.GetComponent<PlatformController>().pig = gameObject.GetComponent<BridgeSpawner>().pig;
						spawnCountThisUpdate+=1;
						switch(track)
						{
							case 0:
							t0taken = true;
							break;
							case 1:
							t1taken = true;
							break;
							case 2:
							t2taken = true;
							break;
						}
					}
				}
			}
		}
		spawnCountThisUpdate = 0;
		t0taken = false;
		t1taken = false;
		t2taken = false;
	}
}
