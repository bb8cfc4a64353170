/*
 * Saves and restores the sibling Burnable's health, burn settings, puff effect, timer reset value,
 * initial health and particle emission, on top of the base object state. On load it writes the
 * values back, clears live particles, may stop the burning sound, and calls UpdateMaterial last,
 * once every value is in place.
 */
using UnityEngine;

[RequireComponent(typeof(Burnable)), AddComponentMenu("Persistency/Memento/Burnable Memento")]
public class BurnableMemento : Memento 
{
	private Burnable target;
	
	//MEMENTO
	private float mementoHealth;
	private float mementoParticleSensitivity;
	private float mementoBurnTime;
	private float mementoBurnDamage;
	private GameObject mementoPuffEffect;
	private float mementoTimer;
	private float mementoInitialHealth;
	private bool mementoParticleEmit;
	//END MEMENTO
	
	public override void Awake ()
	{
		target = GetComponent(typeof(Burnable)) as Burnable;
		base.Awake ();
	}
	
	public override void LoadMemento ()
	{
		base.LoadMemento();
		
		//MEMENTO
		target.Health = mementoHealth;
		target.ParticleSensitivity = mementoParticleSensitivity;
		target.BurnTime = mementoBurnTime;
		target.BurnDamage = mementoBurnDamage;
		target.PuffEffect = mementoPuffEffect;
		target.timer.reset = mementoTimer;
		target.initialHealth = mementoInitialHealth;
		target.particleEmitter.emit = mementoParticleEmit;
		// Particles already alive are cleared, so none from before the load remain.
		target.particleEmitter.ClearParticles();
		// The sound is stopped only when emission was saved as off and the target is not ice;
		// otherwise it is left as it is.
		if(!mementoParticleEmit && !target.isIce)
		{
			target.weedBurningSound.AudioSource.Stop();
		}
		target.UpdateMaterial();
		//END MEMENTO
	}
	
	public override void SaveMemento ()
	{
		//MEMENTO
		mementoHealth = target.Health;
		mementoParticleSensitivity = target.ParticleSensitivity;
		mementoBurnTime = target.BurnTime;
		mementoBurnDamage = target.BurnDamage;
		mementoPuffEffect = target.PuffEffect;
		mementoTimer = target.timer.reset;
		mementoInitialHealth = target.initialHealth;
		mementoParticleEmit = target.particleEmitter.emit;
		//END MEMENTO
		
		base.SaveMemento();
	}
}
