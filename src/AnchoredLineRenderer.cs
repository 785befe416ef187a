/*
 * Draws a line through the anchor transforms, refreshing each vertex every frame from their
 * current positions.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class AnchoredLineRenderer : MonoBehaviour 
{
	public Transform[] anchors;
	protected LineRenderer _line;
	private int _count;

	public virtual void Start()
	{
		_line = GetComponent<LineRenderer>();
		_line.SetVertexCount(anchors.Length);
		_count = anchors.Length;
	}

	void Update()
	{
		for (var i=0; i<_count; i++)
		{
			_line.SetPosition(i, anchors[i].position);
		}
	}

	/// <summary>
	/// p must not exceed anchors.Length, because Update reads anchors up to index p-1.
	/// </summary>
	public void SetPoints(int p)
	{
		_line.SetVertexCount(p);
		_count = p;
	}
}
