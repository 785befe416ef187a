/*
 * Loads the Title scene whenever the InputManager reports the back input.
 */
using UnityEngine;

public class BackToTitle : MonoBehaviour 
{
	private InputManager _input;

	private void Start()
	{
		_input = FindObjectOfType<InputManager>();
	}

	private void Update()
	{
		if (_input.back)
		{
			LoadingManager.Load("Title");
		}
	}
}
