/*
 * Each frame spins the object about Z by (speed + Core.EEggSpeed) times Core.RL degrees.
 */
using UnityEngine;

public class RotateMill : MonoBehaviour 
{
	public float speed;
	
	private Transform my_Transform;
	
	void Start () 
	{
		my_Transform = GetComponent<Transform>();
	}
	
	
	void Update () 
	{	
		my_Transform.Rotate(0,0,(speed + Core.EEggSpeed)* Core.RL);
	}
}
