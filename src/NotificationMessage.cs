/*
 * Describes one on-screen notification and delivers it by broadcasting. Every constructor chains
 * to the four-argument one, and the shorter ones fill in white text and a two-second duration.
 * Broadcast passes the same instance to the OnNotification method of every GameObject found, and a
 * receiver such as NotificationDisplayer queues it for display. The static overloads build a
 * message, deliver it and return it.
 */
using System;
using UnityEngine;

public class NotificationMessage
{
	public string text; /// text to display
	public float duration; /// duration to display the text
	public Color color; /// the target color of the text
	
	/// Sound Stuff
	public bool playSound = true;
	/// <summary>
	/// Played when playSound is set; if it is null, NotificationDisplayer plays its AudioSource's
	/// own clip instead.
	/// </summary>
	public AudioClip clip;
	
	public NotificationMessage()
		: this("NotificationMessage", Color.white, 2, null)
	{
		// The chained constructor cleared playSound because no clip was given, so it is set back
		// to true here, which makes the displayer fall back to its default clip.
		this.playSound = true;
	}
	
	public NotificationMessage(string text)
		: this(text, Color.white, 2, null)
	{
		this.playSound = true;
	}
	
	public NotificationMessage(string text, Color color)
		: this(text, color, 2, null)
	{
		this.playSound = true;
	}
	
	public NotificationMessage(string text, float duration)
		: this(text, Color.white, duration, null)
	{
		this.playSound = true;
	}
	
	public NotificationMessage(string text, AudioClip clip)
		: this(text, Color.white, 2, clip)
	{
	}
	
	public NotificationMessage(string text, Color color, float duration)
		: this(text, color, duration, null)
	{
		this.playSound = true;
	}
	
	public NotificationMessage(string text, Color color, AudioClip clip)
		: this(text, color, 2, clip)
	{
	}
	
	public NotificationMessage(string text, float duration, AudioClip clip)
		: this(text, Color.white, duration, clip)
	{	
	}
	
	public NotificationMessage(string text, Color color, float duration, AudioClip clip)
	{
		this.text = text;
		this.color = color;
		this.duration = duration;
		
		// Overloads that take a clip keep this value, so a null clip passed to them means silence;
		// the overloads without a clip set it to true afterwards.
		this.playSound = (clip != null);
		this.clip = clip;
	}
	
	
	public void Broadcast()
	{
		NotificationMessage.Broadcast(this);
	}
	
	public static NotificationMessage Broadcast(NotificationMessage notification)
	{
		// FindObjectsOfType returns only active objects, so inactive ones miss the message;
		// DontRequireReceiver lets objects without OnNotification ignore it.
		UnityEngine.Object[] gameObjects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		foreach(GameObject go in gameObjects)
		{
			go.SendMessage("OnNotification", notification, SendMessageOptions.DontRequireReceiver);
		}
		
		// Returned so callers of the static overloads can keep the message they built.
		return notification;
	}
	
	public static NotificationMessage Broadcast(string text)
	{
		return Broadcast(new NotificationMessage(text));
	}
	
	public static NotificationMessage Broadcast(string text, float duration)
	{
		return Broadcast(new NotificationMessage(text, duration));
	}
	
	public static NotificationMessage Broadcast(string text, Color color)
	{
		return Broadcast(new NotificationMessage(text, color));
	}
	
	public static NotificationMessage Broadcast(string text, AudioClip clip)
	{
		return Broadcast(new NotificationMessage(text, clip));
	}
	
	public static NotificationMessage Broadcast(string text, Color color, float duration)
	{
		return Broadcast(new NotificationMessage(text, color, duration));
	}
	
	public static NotificationMessage Broadcast(string text, Color color, AudioClip clip)
	{
		return Broadcast(new NotificationMessage(text, color, clip));
	}
	
	public static NotificationMessage Broadcast(string text, float duration, AudioClip clip)
	{
		return Broadcast(new NotificationMessage(text, duration, clip));
	}
	
	public static NotificationMessage Broadcast(string text, Color color, float duration, AudioClip clip)
	{
		return Broadcast(new NotificationMessage(text, color, duration, clip));
	}
	
	
}
