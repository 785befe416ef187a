/*
 * Turns the object toward the main camera on the chosen axes. LateUpdate, which runs after the
 * frame's movement, rebuilds the rotation at most once per renderTime. The rotation captured in
 * Start supplies the angles for disabled axes and is what dampenAmount blends toward. When
 * updateOrigin is set, that rotation is captured again on each rebuild.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{	
	public Vector3 originOffset;
	
	public Renderer rend = null;
	private float _renderCounter = 0;
	public float renderTime = 0.05f;
	
	public float xRotationOffset = 0;
	
	private Vector3 _origRot;
	private Quaternion _origRotQuaternion;

	public bool x = true;
	public bool y = false;
	public bool z = false;
	
	public bool updateOrigin = false;
	public bool forceUpdate = false;
	
	private Camera mainCamera;
	
	private float _newX;
	private float _newY;
	private float _newZ;
	
	public float dampenAmount;
	
	private void Start()
	{
		try
		{
			rend = GetComponentsInChildren(typeof(Renderer), true)[0] as Renderer;
		}
		catch
		{
			Debug.Log("I don't have a renderer! Is that okay? I'm probably a drawing!");
		}
		
		_origRotQuaternion = this.transform.rotation;
		_origRot = this.transform.rotation.eulerAngles;
		mainCamera = Camera.main;
	}
	
	private void LateUpdate()
	{
		// Throttle: with renderTime 0.05 the rotation is rebuilt about twenty times a second, and
		// between rebuilds the counter only runs down.
		if(_renderCounter > 0)
		{
			_renderCounter -= Time.deltaTime;
		}
		else
		{	
			_renderCounter = renderTime;
	
			if(updateOrigin)
			{
				_origRot = transform.rotation.eulerAngles;	
				_origRotQuaternion = this.transform.rotation;
			}
			
			Vector3 lookAngles = Quaternion.LookRotation(mainCamera.transform.position - (this.transform.position + originOffset)).eulerAngles;
			
			_newX = lookAngles.x;
			_newY = lookAngles.y;
			_newZ = lookAngles.z;
			
			if(x)
			{
				// Pitch is negated and wrapped, e.g. lookAngles.x 30 with offset 0 gives -(390 %
				// 360) = -30.
				_newX = -((lookAngles.x + 360 + xRotationOffset) % 360);
			}
			else
			{
				_newX = _origRot.x;
			}
			
			if(y)
			{
				// Yaw is turned by 180 degrees, so 90 becomes 270.
				_newY = (lookAngles.y + 180) %360;
				
			}
			else
			{
				_newY = _origRot.y;
			}
			
			if(z)
			{
			}
			else
			{
				_newZ = _origRot.z;
			}
			
			Quaternion newRot = Quaternion.Euler(_newX, _newY, _newZ);
		
			if(dampenAmount != 0)
			{					
				 // Lerp clamps dampenAmount to 0..1, so a value of 1 keeps the original rotation.
				 newRot = Quaternion.Lerp(newRot, _origRotQuaternion, dampenAmount);	
			}
			this.transform.rotation = newRot;
		}
		
	}

	public Quaternion GetTargetRotation()
	{
		// Uses the same pitch formula as LateUpdate, but yaw is zeroed and the result is only
		// returned, not applied.
		Quaternion newRot = Quaternion.LookRotation(mainCamera.transform.position - (this.transform.position + originOffset));
		newRot = Quaternion.Euler(new Vector3(-((newRot.eulerAngles.x + 360 + xRotationOffset) % 360), 0, newRot.eulerAngles.z));
		return newRot;
	}
}
