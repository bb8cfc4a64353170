using UnityEngine;

[AddComponentMenu("Level-Specific/Trigger Cage Ball Door - Open")]
public class Trigger_CageBallDoorOpen : MonoBehaviour {
	
	public GameObject 			door;					/// The Door/Cage that will open
	public GameObject			ball;					/// The rigidbody for the ball that should open the door
	public AudioSource			OpenSoundSource;		/// Sound that plays when the door opens
	public Vector3				ballRotation = Vector3.zero;	/// what rotation should the ball get.
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// Find out if we should actually open the door and if we should then do so
	private void OnTriggerEnter (Collider other)
	{ 
		// Any collider whose rigidbody belongs to ball opens the door. Each such entry replays the
		// animation.
		if (other.attachedRigidbody != null && other.attachedRigidbody.gameObject == ball)
		{
			OpenDoor(other);
		}
		
	}
	
	/// Opens the door
	private void OpenDoor (Collider other) 
	{
		// StopAll stops the door's other clips, such as "close", before "open" plays.
		door.animation.Play("open", PlayMode.StopAll);
		
		if (OpenSoundSource != null)
		{
			OpenSoundSource.Play();
		}
		
		// The ball is held kinematic and its rotation is set outright from ballRotation in
		// degrees.
		ball.rigidbody.isKinematic = true;
		Quaternion tmpQ = Quaternion.identity;
		tmpQ.eulerAngles = ballRotation;
		ball.transform.rotation = tmpQ;
		
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
