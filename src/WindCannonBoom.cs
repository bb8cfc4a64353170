using UnityEngine;

public class WindCannonBoom : MonoBehaviour {

	public Collider[] TargetObjects;		/// The Colliders/Objects that will dismember the Cannon.
	public Sound BoomSound;					/// The sound gets triggered once that our TargetObjects enters our collider.
	
	// Use this for initialization
	private void Start () {
		// Fails at start when unassigned, so a miswired cannon shows up at once.
		if (TargetObjects == null)
		{
			throw new System.Exception("No Colliders in WindCannonBoom");
		}
		 
		if (BoomSound == null)
		{
			throw new System.Exception("No Sound in WindCannonBoom");
		}
	}
	
	private void OnTriggerEnter (Collider other)
	{
		foreach (Collider C in TargetObjects)
		{
			if (other == C)
			{
				// Several target colliders entering together start the sound only once.
				if (BoomSound.IsPlaying == false)
				{
					BoomSound.Play ();
				}
				break;
			}
		}
	}
}
