/*
 * A menu text entry that passes its Selected flag to the Animator each frame. The text colour
 * blends toward selectedColor as the animation scales the text from its start scale toward 1.
 * Execute runs the chosen action.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TextButton : MonoBehaviour 
{
	public bool selected = false;
	public Color selectedColor;
	public TextButtonType action;

	private Animator _animator;
	private float _defaultScale;
	private TextMesh _text;
	private Color _startColor = Color.white;
	private Transform _quad;
	void Start ()
	{
		_animator = GetComponent<Animator>();
		_text = (TextMesh)GetComponentInChildren(typeof(TextMesh));
		_startColor = _text.color;
		_quad = _text.transform;
		_defaultScale = _quad.localScale.x;
	}
	void Update () 
	{
		_animator.SetBool("Selected", selected);

		float range = 1f - _defaultScale;
		// Example: a start scale of 0.8 and a current scale of 0.9 give a percent of 0.5.
		float percent = (_quad.localScale.x - _defaultScale) / range;					
		_text.color = Color.Lerp(_startColor, selectedColor, percent);
	}

	public void Execute()
	{
		switch (action)
		{
		case TextButtonType.Start:
		default:
			StartGame();
			break;
		case TextButtonType.Options:
			Options();
			break;
		}
	}

	public void StartGame()
	{
		LoadingManager.Load("RoomLevel", true);
	}

	public void Options()
	{
		Application.LoadLevel("Options");
	}
}
