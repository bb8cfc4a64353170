using UnityEngine;

/// <summary>
/// Something fire destroys: weeds burn up, ice (isIce) melts. Each fire particle that hits it takes
/// ParticleSensitivity health and sets it burning (its particle emitter shows the flames, weedBurningSound plays);
/// it keeps burning for BurnTime seconds after the last hit and loses BurnDamage health a second while it burns.
/// At no health it is gone, leaving PuffEffect. Its material darkens (ice: fades) as it loses health.
/// </summary>
[AddComponentMenu("Gameplay/Burnable")]
public class Burnable : MonoBehaviour
{
	public float				Health = 100;					/// How much fire it takes.
	public float				ParticleSensitivity = 1;		/// Health lost for each fire particle that hits.
	public float				BurnTime = 1;					/// Seconds it keeps burning after the last hit.
	public float				BurnDamage = 20;				/// Health lost a second while burning.
	public GameObject			PuffEffect;						/// Spawned where it was when it is gone.
	public bool					isIce;							/// Ice melts: no burning sound, fades instead of darkening.
	public Sound				weedBurningSound;				/// Plays while a weed burns.

	public Timer				timer = new Timer();			/// Seconds left until the fire goes out.
	internal float				initialHealth;					/// The health it started with.

	private Color				startColor;						/// The material's colour at full health.

	private void Start ()
	{
		initialHealth = Health;
		startColor = renderer.material.color;
	}

	/// A fire particle hit it.
	private void OnParticleCollision (GameObject other)
	{
		Health -= ParticleSensitivity;
		timer.reset = BurnTime;
		if (!particleEmitter.emit)
		{
			particleEmitter.emit = true;
			if (!isIce)
			{
				weedBurningSound.Play();
			}
		}
		UpdateMaterial();
		if (Health <= 0)
		{
			BurnUp();
		}
	}

	private void Update ()
	{
		if (!particleEmitter.emit)
		{
			return;
		}
		Health -= BurnDamage * Time.deltaTime;
		timer.reset -= Time.deltaTime;
		UpdateMaterial();
		if (Health <= 0)
		{
			BurnUp();
		}
		else if (timer.reset <= 0)
		{
			GoOut();
		}
	}

	/// Shows the health left: a weed darkens towards black, ice fades out.
	public void UpdateMaterial ()
	{
		float left = Mathf.Clamp01(Health / initialHealth);
		Color color = startColor;
		if (isIce)
		{
			color.a *= left;
		}
		else
		{
			color = Color.Lerp(Color.black, startColor, left);
		}
		renderer.material.color = color;
	}

	private void GoOut ()
	{
		timer.reset = 0;
		particleEmitter.emit = false;
		if (!isIce)
		{
			weedBurningSound.Stop();
		}
	}

	private void BurnUp ()
	{
		GoOut();
		if (PuffEffect != null)
		{
			Instantiate(PuffEffect, transform.position, transform.rotation);
		}
		gameObject.SetActiveRecursively(false);
	}
}
