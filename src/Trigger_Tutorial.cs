using UnityEngine;

/// <summary>
/// An in-level tutorial message: while the ship is inside the trigger, a box with message (width x height, centred
/// on screen and moved by xOffset/yOffset, drawn with style) fades in, and it fades out when the ship leaves.
/// Only one shows at a time (current); with useOnlyOnce it shows only the first time.
/// </summary>
[AddComponentMenu("Triggers/Tutorial")]
public class Trigger_Tutorial : MonoBehaviour
{
	private const float			FadeTime = 0.5f;				/// Seconds a fade in or out takes.

	public static Trigger_Tutorial	current;					/// The message that is showing, if any.

	public string				message = string.Empty;			/// The text in the box.
	public float				width = 400;					/// The box's width.
	public float				height = 100;					/// The box's height.
	public float				xOffset;						/// How far right of the centre the box is.
	public float				yOffset;						/// How far below the centre the box is.
	public GUIStyle				style = new GUIStyle();			/// The box's style.
	public bool					useOnlyOnce = true;				/// Show the message only the first time.

	internal EvtCenterWidgets	center;							/// Centres the box on screen.
	internal EvtColor			background;						/// Fades the box; the widget that is shown.
	internal float				timer;							/// How far the fade is, 0 (hidden) to FadeTime (shown).
	internal ValueTransformer	tContainer;						/// Maps timer to the box's alpha.
	internal bool				isUsed;							/// Has the message been shown.
	internal int				counter;						/// How many ship colliders are inside the trigger.

	/// Builds the box, hidden.
	private void Start ()
	{
		EvtLabel label = new EvtLabel();
		label.content = new GUIContent(message);
		label.style = style;
		label.position = new Rect(0, 0, width, height);

		center = new EvtCenterWidgets();
		center.position = new Rect(xOffset, yOffset, EvtWidgetManager.Width, EvtWidgetManager.Height);
		center.AddWidget(label);

		background = new EvtColor(center);
		background.enabled = false;

		tContainer = new ValueTransformer(new ValueTransformer.Range(0, FadeTime), 0);
		tContainer.AddTransformer(new LinearTransformer { _Size = 1, _EndValue = 1 });
	}

	private void OnTriggerEnter (Collider other)
	{
		if (!IsShip(other))
		{
			return;
		}
		counter++;
		if (counter == 1 && !(useOnlyOnce && isUsed))
		{
			current = this;
			isUsed = true;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (!IsShip(other))
		{
			return;
		}
		counter = Mathf.Max(counter - 1, 0);
		if (counter == 0 && current == this)
		{
			current = null;
		}
	}

	/// Fades the box in while this is the current message and the ship is inside, out otherwise;
	/// the box is on screen only while it is not fully faded out.
	private void Update ()
	{
		bool show = current == this && counter > 0;
		timer = Mathf.Clamp(timer + (show ? Time.deltaTime : -Time.deltaTime), 0, FadeTime);

		if (timer > 0 && !background.enabled)
		{
			background.enabled = true;
			EvtWidgetManager.AddWidget(background);
		}
		else if (timer <= 0 && background.enabled)
		{
			background.enabled = false;
			EvtWidgetManager.RemoveWidget(background);
		}
		background.color = new Color(1, 1, 1, tContainer.Transform(timer));
	}

	private bool IsShip (Collider other)
	{
		return other.attachedRigidbody != null && other.attachedRigidbody.GetComponent(typeof(ShipIdentifier)) != null;
	}
}
