/*
 * Snapshots a ParticleEmitter's live particle array and writes it back on load, cloning the array
 * in both directions so the emitter and the snapshot never share one.
 */
using UnityEngine;

[AddComponentMenu ("Persistency/Memento/ParticleEmitter Memento")]
[RequireComponent (typeof (ParticleEmitter))]
public class ParticleEmitterMemento : Memento
{
	public override void Awake ()
	{
	
		target = GetComponent (typeof(ParticleEmitter)) as ParticleEmitter;	
		base.Awake ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento ();
		// A null snapshot is restored as null instead of being cloned, because calling Clone on
		// null would throw.
		if (mementoParticles != null)
			target.particles = (Particle[])mementoParticles.Clone ();
		else
			target.particles = null;
	}
	
	public override void SaveMemento ()
	{	
		if (target.particles != null)
			mementoParticles = target.particles.Clone () as Particle[];
		else
			mementoParticles = null;
		base.SaveMemento ();
	}

	#region Memento variables
	 
	private ParticleEmitter target;
	 
	Particle[] mementoParticles;
	#endregion
}
