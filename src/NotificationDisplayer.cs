using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(GUIText))]
[RequireComponent(typeof(AudioSource))]
[AddComponentMenu("GUI/Notification Displayer")]
public class NotificationDisplayer : MonoBehaviour 
{
	public float waitTime;
	
	private NotificationMessage message;
	
	public float fadeTime = 0.1f;
	
	private List<NotificationMessage> messages = new List<NotificationMessage>();
	
	
	// Use this for initialization
	void Start () 
	{
		guiText.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!HaveMessage)
		{
			AquireAndProcessMessage();
		}
	}
	
	void OnNotification(NotificationMessage message)
	{
		if(message != null)
		{
			// Null messages are dropped; the rest are shown in arrival order.
			messages.Add(message);
		}
	}
	
	
	/// <summary>
	/// A message stays current from dequeue until Presentation ends, including both fades and
	/// waitTime, so Update starts only one presentation at a time.
	/// </summary>
	bool HaveMessage
	{
		get
		{
			return (this.message != null);
		}
	}
	
	void AquireAndProcessMessage()
	{
		if(messages.Count > 0)
		{
			message = messages[0];
			messages.RemoveAt(0);
			StartCoroutine(Presentation());
		}
	}
	
	IEnumerator Presentation()
	{
		// Play a sound
		if(message.playSound)
		{
			audio.PlayOneShot( (message.clip != null ? message.clip : audio.clip) );
		}
		
		// Set the text
		guiText.text = message.text;
		guiText.enabled = true;
		
		// Fade in the text
		Color from = message.color;
		// Fading from the same color at zero alpha, so only transparency changes.
		from.a = 0;
		Color to = message.color;
		yield return StartCoroutine( TweenColor(guiText.material,
												from,
												to,
												fadeTime) );
		
		// Display the metieral until the duration has elapsed
		yield return new WaitForSeconds(message.duration);
		
		// Fade out the text
		yield return StartCoroutine( TweenColor(guiText.material,
												to,
												from,
												fadeTime) );
		
		
		// Reset the text
		guiText.enabled = false;
		guiText.text = string.Empty;
		
		// If this notification displayer has a wait time, wait before displaying the
		// next message
		if(waitTime > 0)
		{
			yield return new WaitForSeconds(waitTime);
		}
		
		// Reset the message and signal that we are ready for the next message
		message = null;
	}
	
	IEnumerator TweenColor(Material material,
							Color from, 
							Color to, 
							float duration)
	{
		float elapsedTime = 0;
		// With a duration of zero or less the loop never runs and the material keeps its current
		// color. Clamping makes the last step land exactly on to.
		while(elapsedTime < duration)
		{
			elapsedTime += Time.deltaTime;
			float percent = Mathf.Clamp01(elapsedTime / duration);
			
			// Tween the material's color
			material.color = Color.Lerp(from, to, percent);
			
			yield return 0;
		}
	}
}
