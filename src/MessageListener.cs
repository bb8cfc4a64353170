using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A behaviour that hears broadcast messages: Broadcast("Name") calls the method Name on every listener
/// in the scene that has one (e.g. RepairPod_CreatingShip on the fixed camera triggers).
/// </summary>
public class MessageListener : MonoBehaviour
{
	private static List<MessageListener> listeners = new List<MessageListener>();

	protected void Awake()
	{
		listeners.Add(this);
	}

	public static void Broadcast(string message)
	{
		// Forget the listeners of earlier scenes
		listeners.RemoveAll(listener => listener == null);

		foreach (MessageListener listener in listeners.ToArray())
		{
			MethodInfo method = listener.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(listener, null);
			}
		}
	}
}
