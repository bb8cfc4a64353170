/*
 * Saves and restores a Trigger_TeleportObject's two destinations, its Lock2D flag, mCycle and its
 * Objects array. Save copies the array element by element into a new array. Load writes the
 * elements back into the target's existing array, bounded by that array's current length.
 */
using UnityEngine;

[RequireComponent(typeof(Trigger_TeleportObject))]
[AddComponentMenu("Persistency/Memento/Trigge Teleport Object Memento")]
public class Trigger_TeleportObjectMemento : Memento 
{
	Trigger_TeleportObject target;
	Rigidbody[] 	Objects;
	Vector3			Destination1;
	Vector3			Destination2;
	bool			Lock2D;
	int				mCycle;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Trigger_TeleportObject)) as Trigger_TeleportObject;
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.Destination1 = Destination1;
		target.Destination2 = Destination2;
		target.Lock2D = Lock2D;
		target.mCycle = mCycle;
		for(int i = 0; i < target.Objects.Length; i++)
		{
			target.Objects[i] = Objects[i];
		}
	}
	
	public override void SaveMemento ()
	{
		Destination1 = target.Destination1;
		Destination2 = target.Destination2;
		Lock2D = target.Lock2D;
		mCycle = target.mCycle;
		Objects = new Rigidbody[target.Objects.Length];
		for(int i = 0; i < target.Objects.Length; i++)
		{
			Objects[i] = target.Objects[i];
		}
		base.SaveMemento ();
	}
}
