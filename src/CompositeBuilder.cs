using UnityEngine;

/// <summary>
/// Sits on the "Ship" prefab. Once the module objects have been created under it, Build joins them
/// into one physical body: a single rigidbody on the ship root that carries the modules' summed weight
/// at their common centre of mass, while the modules' own rigidbodies are removed.
/// </summary>
public class CompositeBuilder : MonoBehaviour
{
	public void Build()
	{
		Rigidbody body = rigidbody;
		if (body == null)
		{
			body = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
		}

		float mass = 0;
		Vector3 massCenter = Vector3.zero;
		foreach (ShipModule module in GetComponentsInChildren<ShipModule>())
		{
			Weight weight = module.GetComponent(typeof(Weight)) as Weight;
			mass += weight.Mass;
			massCenter += module.transform.position * weight.Mass;
		}

		foreach (Rigidbody moduleBody in GetComponentsInChildren<Rigidbody>())
		{
			if (moduleBody != body) Destroy(moduleBody);
		}

		if (mass > 0)
		{
			body.mass = mass;
			body.centerOfMass = transform.InverseTransformPoint(massCenter / mass);
		}
	}
}
