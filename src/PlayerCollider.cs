/*
 * Caches the Player component from this object or a parent at Start.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour {

	Player player;

	void Start () 
	{
		player = GetComponentInParent<Player>();
	}
	
	private void Update()
	{
	}
}
