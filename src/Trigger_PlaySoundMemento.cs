/*
 * Saves and restores a Trigger_PlaySound's audio source, trigger object, play-once flag and
 * whether the sound has already played. Fields are copied out before the base save and written
 * back after the base load.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/Trigger Play Sound Memento")]
[RequireComponent(typeof(Trigger_PlaySound))]
public class Trigger_PlaySoundMemento : Memento 
{
	Trigger_PlaySound	target;
	AudioSource 	Source;
	GameObject 		TriggerObject;
	bool			playOnce;
	bool			soundPlayed;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_PlaySound)) as Trigger_PlaySound;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.Source = Source;
		target.TriggerObject = TriggerObject;
		target.playOnce = playOnce;
		target.soundPlayed = soundPlayed;
	}
	
	public override void SaveMemento ()
	{
		Source = target.Source;
		TriggerObject = target.TriggerObject;
		playOnce = target.playOnce;
		soundPlayed = target.soundPlayed;
		base.SaveMemento ();
	}
}
