/*
 * Opens a door by moving its rigidbody along Speed until it lies OpenDistance from its start, once
 * Triggered calls net of UnTriggered ones reach Triggers. With a positive ResetTime it ticks while
 * open and slides back after that many seconds short of triggers.
 */
using UnityEngine;
using System.Collections;

public class TriggerDoor : MonoBehaviour {
	
	public int								Triggers = 0;		/// How many trigger and untrigger there needs to be so the door activates.
	public Vector3							Speed = Vector3.forward;		/// The speed of rising.
	public float							OpenDistance = 0;	/// How far will the door open
	public float							ResetTime = -1;
	
	public Sound							TicToc = null;
	
	internal float							ResetTimer = 0.0f;
	internal Vector3						StartPosition;
	internal int							CurrentActiveTriggers = 0;
	internal bool							PermantlyTriggered = false;
	
	private void Start () {
		StartPosition = transform.position;	
	}
	private void FixedUpdate () {
		
		if (PermantlyTriggered == false)
		{
			// With Triggers at 0 this holds on the first step, so the door opens at once.
			if (CurrentActiveTriggers >= Triggers)
			{
				PermantlyTriggered = true;
				// Halts any running Close first.
				StopAllCoroutines();
				StartCoroutine(Open());
			}
		}
		else
		{
			if (ResetTime > 0)
			{
				if (CurrentActiveTriggers >= Triggers)
				{
					// Meeting the count keeps restarting the timer, so it only climbs while
					// triggers are missing.
					ResetTimer = 0;
				}
				if (TicToc.IsPlaying == false)
				{
					TicToc.Play();
				}
				ResetTimer += Time.deltaTime;
				if (ResetTimer >= ResetTime)
				{
					ResetTimer = 0;
					PermantlyTriggered = false;
					TicToc.Stop();
					StopAllCoroutines();
					StartCoroutine(Close());
				}
			}
		}
		
		
	
	}
	public void Triggered ()
	{
		CurrentActiveTriggers ++;
	}
	public void UnTriggered ()
	{
		CurrentActiveTriggers --;
	}
	
	
	private IEnumerator Open ()
	{
		while (Vector3.Distance(transform.position, StartPosition) < OpenDistance)
		{
			rigidbody.MovePosition(rigidbody.position + Speed * Time.deltaTime);
			yield return new WaitForFixedUpdate();
		}
	}
	private IEnumerator Close ()
	{
		// Stops within 1 unit of the start.
		while (Vector3.Distance(transform.position, StartPosition) > 1f)
		{
			rigidbody.MovePosition(rigidbody.position - Speed * Time.deltaTime);
			yield return new WaitForFixedUpdate();
		}
	}
	
}
