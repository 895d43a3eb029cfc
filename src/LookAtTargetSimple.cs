using UnityEngine;

public class LookAtTargetSimple : MonoBehaviour
{

	public Transform target;
	
	
	// Use this for initialization
	void Start()
	{
		// With no target set, the object tagged Player is used.
		if (target == false)
		{
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
		
	}
	
	// Update is called once per frame
	void Update()
	{
		transform.LookAt(target);
		
	}
}
