/*
 * Stores no fields of its own; each load restores the base object state and then calls Reconnect
 * on the sibling IgnoreCollision.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Ignore Collision Memento"), RequireComponent(typeof(IgnoreCollision))]
public class IgnoreCollisionMemento : Memento
{
	IgnoreCollision target;
	
	public override void Awake ()
	{
		target = GetComponent(typeof(IgnoreCollision)) as IgnoreCollision;
		
		base.Awake ();
	}
	
	public override void Start ()
	{
		base.Start();
	}

    public override void LoadMemento()
    {
        base.LoadMemento();

        // This runs after the base restore, so it sees the saved active flag and transform.
        target.Reconnect();
    }

    public override void SaveMemento()
    {
        base.SaveMemento();
    }
}
