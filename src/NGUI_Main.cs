/*
 * An empty component whose constructor, Start, Update and HideMainMenu do nothing.
 */
using UnityEngine;

public class NGUI_Main : MonoBehaviour
{

	public NGUI_Main()
	{
	}

	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void HideMainMenu()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
