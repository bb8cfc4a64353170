using UnityEngine;

/// <summary>
/// A base class for EvtWidgets.
/// </summary>
public abstract class BaseWidget : IEvtWidget
{
    /// <summary>
    /// Can be used to store custom settings, for use like a header.
    /// </summary>
    public object Tag;

    /// <summary>
    /// Tru to allow events to be sent, false to restrict events.
    /// </summary>
    public bool allowEvents = true;

    #region Local Properties

    /// <summary>
    /// Position and size property.
    /// </summary>
    protected Rect prcPosition = new Rect();

    /// <summary>
    /// Enabled property.
    /// </summary>
    protected bool prcEnabled = true;

    /// <summary>
    /// Event to signal users of the widget that the position has changed.
    /// </summary>
    public event PropertyChangeEvent<Rect> PositionChanged;
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    protected BaseWidget()
    {
    }

    /// <summary>
    /// Override to handle updating GUI
    /// </summary>
    public virtual void UpdateGUI()
    {
    }

    /// <summary>
    /// Override to perform game logic updates 
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// Gets or sets the size property.
    /// </summary>
    public Rect position
    {
        get
        {
            return prcPosition;
        }
        set
        {
            // The event fires before the field is stored, so a handler that reads position still
            // sees the old rect and gets the new one as the argument.
            SendEvent(value);
            prcPosition = value;
        }
    }

    /// <summary>
    /// Gets or sets the enabled property.
    /// </summary>
    public bool enabled
    {
        get
        {
            return prcEnabled;
        }
        set
        {
            prcEnabled = value;
        }
    }


    /// <summary>
    /// Gets or sets the X property.
    /// </summary>
    public float x 
    {
        get
        {
            return prcPosition.x;
        }
        set
        {
            // The full new rect is built and sent first, and only x is stored afterwards. Handlers
            // therefore see the old x on the widget.
            Rect newPosition = new Rect(value, prcPosition.y, prcPosition.width, prcPosition.height);
            SendEvent(newPosition);
            prcPosition.x = value;

        }
    }

    /// <summary>
    /// Gets or sets the Y property.
    /// </summary>
    public float y 
    {
        get
        {
            return prcPosition.y;
        }
        set
        {
            // Same order as x: notify with the full new rect, then store.
            Rect newPosition = new Rect(prcPosition.x, value, prcPosition.width, prcPosition.height);
            SendEvent(newPosition);
            prcPosition.y = value;
        }
    }

    /// <summary>
    /// Gets or sets the Width property.
    /// </summary>
    public float width 
    {
        get
        {
            return prcPosition.width;
        }
        set
        {
            // Same order as x: notify with the full new rect, then store.
            Rect newPosition = new Rect(prcPosition.x, prcPosition.y, value, prcPosition.height);
            SendEvent(newPosition);
            prcPosition.width = value;
        }
    }

    /// <summary>
    /// Gets or sets the Height property.
    /// </summary>
    public float height 
    {
        get
        {
            return prcPosition.height;
        }
        set
        {
            // Same order as x: notify with the full new rect, then store.
            Rect newPosition = new Rect(prcPosition.x, prcPosition.y, prcPosition.width, value);
            SendEvent(newPosition);
            prcPosition.height = value;
        }
    }

    private void SendEvent(Rect value)
    {
        // When allowEvents is false the change is still stored by the setters; only the
        // notification is dropped.
        if (allowEvents && PositionChanged != null)
        {
            PositionChanged(this, value);
        }
    }
}
