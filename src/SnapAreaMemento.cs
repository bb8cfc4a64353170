/*
 * Saves which Snapper a SnapArea holds and a cloned copy of its allowed-snapper array, then
 * restores both. Cloning keeps later edits to the area's array out of the snapshot.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/SnapArea Memento")]
[RequireComponent (typeof (SnapArea))]
public class SnapAreaMemento : Memento
{
	public override void Awake ()
	{
		target = GetComponent (typeof(SnapArea)) as SnapArea;
		base.Awake ();
	}
		
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		target.snapper = mementoSnapper;
		// Clone is called without a null check, so both the live and the saved allowedSnappers
		// must be non-null.
		target.allowedSnappers = mementoAllowedSnappers.Clone () as Snapper[];		
	}
	
	public override void SaveMemento ()
	{	
		mementoSnapper = target.snapper;
		mementoAllowedSnappers = target.allowedSnappers.Clone () as Snapper[];
		base.SaveMemento ();
	}
	
	SnapArea target;	
	
	#region SnapAreaMemento
	 
	private Snapper mementoSnapper;
	 
	private Snapper[] mementoAllowedSnappers;
	#endregion
}
