using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only a pipe number for other scripts to read.
/// </summary>
public class HS_Pipes : MonoBehaviour 
{
	public int pipe_no;




	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
