/*
 * Turns the object it sits on from touch drags. The first touch left of 80% of the screen width
 * drives yaw and pitch, applied on top of the rotation the object had at Start. Sensitivity comes
 * from the "sens" preference, which Awake seeds to 0.4 before Start reads it. A pitch offset set
 * by Stun fades out over the following frames.
 */
using UnityEngine;

public class MouseLooking : MonoBehaviour {

	public float sensitivityX = 1f;
	public float sensitivityY = 1f;
	
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;

	float rotationX = 0;
	float rotationY = 0;
	float rotationXtemp = 0;
	float rotationYtemp = 0;
	/// <summary>
	/// Captured in Start; each frame's rotation is built on this base instead of adding to the
	/// current transform.
	/// </summary>
	Quaternion originalRotation;

	float stunY = 0;
	public float delayMouse = 1;

	Vector2 controllerPositionTemp;
	Vector2 controllerPositionNext;

	public Texture2D tex;
	private Rect bounds;
	int width;



	GamePlayController gpc;
	void Awake()
	{
		bounds = new Rect (0, 0, Screen.width / 6, Screen.height);
		if(!PlayerPrefs.HasKey("sens"))
		{
			PlayerPrefs.SetFloat("sens",0.4f);
		}

		Debug.Log ("Mouse looking called");
	}
	void Start (){
		// Stops physics from turning the body, so only this script sets its rotation.
		if(GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
		originalRotation = transform.localRotation;

		print ("Sensy" + PlayerPrefs.GetFloat ("sens"));
		sensitivityX = PlayerPrefs.GetFloat("sens");
		sensitivityY = PlayerPrefs.GetFloat("sens");

		gpc = FindObjectOfType<GamePlayController> ();
	}
	
	void Update ()
	{ 

		// Pitch always uses the yaw sensitivity, whatever sensitivityY was set to.
		sensitivityY = sensitivityX;
		// Moves the stun offset 1/20 of the way back to 0 each frame, so 10 becomes 9.5 and then
		// 9.025.
		stunY += (0-stunY)/20;

		for(int i = 0; i < Input.touchCount; i++)	
		{	

			// Only the first touch in the left 80% is used; the break ignores any later ones.
			if(Input.GetTouch(i).position.x<Screen.width*0.8f)
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began)
				{
					
					// Y is flipped so that it grows downward; a new touch resets the anchor, so no
					// jump is applied.
					controllerPositionNext = new Vector2(Input.GetTouch(i).position.x,
					                                     Screen.height - Input.GetTouch(i).position.y);
					controllerPositionTemp = controllerPositionNext;
						
				}
				else
				{
					controllerPositionNext = new Vector2(Input.GetTouch(i).position.x,
					                                     Screen.height - Input.GetTouch(i).position.y);

					// Adds the drag from the anchor, scaled by sensitivity and frame time: 100 px
					// at sensitivity 0.4 and 0.02 s adds 0.8 degrees.
					Vector2 delta = controllerPositionNext - controllerPositionTemp;

					rotationX = (rotationXtemp + delta.x * sensitivityX * Time.deltaTime);
					rotationY = (rotationYtemp + -delta.y * sensitivityY * Time.deltaTime);

					// The anchor closes half the gap each frame, so after a finger stops, the turn
					// keeps adding shrinking steps of 100, 50, 25 px and so on, about twice the
					// last move in all.
					controllerPositionTemp = Vector2.Lerp (controllerPositionTemp, controllerPositionNext, 0.5f);
				}
				break;
			}
		}

		// A full turn either way resets yaw to 0, which gives the same facing.
		if (rotationX >= 360)
		{
			rotationX = 0;
			rotationXtemp = 0;
		}
		if (rotationX <= -360)
		{
			rotationX = 0;
			rotationXtemp = 0;
		}
		rotationX = ClampAngle(rotationX, minimumX, maximumX);
		rotationY = ClampAngle(rotationY, minimumY, maximumY);
		
		Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
		Quaternion yQuaternion = Quaternion.AngleAxis (rotationY+stunY, Vector3.left);
		
		transform.localRotation = originalRotation * xQuaternion * yQuaternion;

		rotationXtemp = rotationX;
		rotationYtemp = rotationY;
	}

	void Stun(float val){
		stunY = val;
	}

	/// <summary>
	/// Folds one turn back into -360..360, then clamps to the limits.
	/// </summary>
	static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
