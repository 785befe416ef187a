/*
 * Builds the anchor list by following each RopePoint's target down from anchor until a target has
 * no RopePoint. It then appends the player and runs the base setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class RopeRenderer : AnchoredLineRenderer 
{
	public RopePoint anchor;
	public Transform player;

	public override void Start()
	{
		List<Transform> ts = new List<Transform>();

		RopePoint rp = anchor;
		while (rp)
		{
			ts.Add(rp.transform);
			rp = rp.target.GetComponent<RopePoint>();
		}
		ts.Add(player.transform);
		anchors = ts.ToArray();

		base.Start();
	}
}
