/*
 * Loads the scene named "loader" as soon as this object wakes; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainMenuWhenStart : MonoBehaviour
{
	void Awake()
	{
		SceneManager.LoadScene ("loader");
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
