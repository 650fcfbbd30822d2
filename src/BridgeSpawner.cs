using UnityEngine;

public class BridgeSpawner : MonoBehaviour {
	
	public GameObject pig;
	public GameObject prefab_bridge;
	public GameObject[] pool= new GameObject[30];
	public float[] dists = new float[30];
	
	void Start ()
	{
	
		for (int i = 0; i < pool.Length; i++)
		{
			// Segment i starts 6*i units left of the spawner, so the 30 segments span 180 units.
			pool[i] = Instantiate(prefab_bridge, transform.position + (Vector3.left*6*i), transform.rotation);
			pool[i].GetComponent<PlatformController>().pig = pig;
		}
	}
	void Update ()
	{
		for (int i = 0; i < dists.Length; i++)
		{
			dists[i] = transform.position.x - pool[i].GetComponent<Transform>().position.x;	
			// A segment 60 or more units behind jumps 6*20 = 120 units ahead, against the way the
			// segments move.
			if (dists[i]>= 60)
			{
				pool[i].transform.Translate(Vector3.right*6*20);
			}
		}
	}

}
