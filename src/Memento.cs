/*
 * Records a GameObject's active flag and its local position, rotation and scale, and puts them
 * back on load. Awake registers the component in MementoManager.mementos and takes a first
 * snapshot through the virtual SaveMemento, so subclasses assign whatever that method reads before
 * calling base.Awake. A load while restoreOnLoad is false destroys the GameObject instead of
 * restoring it.
 */
using UnityEngine;

[AddComponentMenu("Persistency/Memento/Memento")]
public class Memento : MonoBehaviour 
{
    public bool restoreOnLoad = false;

    // MEMENTO
    bool mementoActive;
    Vector3 mementoBasePosition;
    Quaternion mementoBaseRotation;
    Vector3 mementoBaseScale;
	// END MEMENTO

	public Memento() { }

	public virtual void Awake()
    {
		InternalStart();
    }

	public virtual void Start()
    {
    }

    private void InternalStart()
    {
        MementoManager.mementos.Add(this);

        mementoActive = gameObject.active;

		// SaveMemento sets restoreOnLoad to true at the end, but we want this one to be the default
		bool temp = restoreOnLoad;
        // The first snapshot leaves restoreOnLoad as it was; only a later SaveMemento marks the
        // object as restorable.
        SaveMemento();
		restoreOnLoad = temp;
    }

    public virtual void SaveMemento()
    {
        if (gameObject != null)
        {
            mementoActive = gameObject.active;
            mementoBasePosition = gameObject.transform.localPosition;
            mementoBaseRotation = gameObject.transform.localRotation;
            mementoBaseScale = gameObject.transform.localScale;

            restoreOnLoad = true;
        }
    }

    public virtual void LoadMemento()
    {
        // Objects that are not restorable, such as ones given a memento after the last full save,
        // are unregistered and destroyed.
        if (!restoreOnLoad)
        {
            if (gameObject != null)
            {
                MementoManager.mementos.Remove(this);

                Destroy(gameObject);
            }

            return;
        }

        if (gameObject.active != mementoActive) gameObject.active = mementoActive;
        gameObject.transform.localPosition = mementoBasePosition;
        gameObject.transform.localRotation = mementoBaseRotation;
        gameObject.transform.localScale = mementoBaseScale;
    }


    internal bool ShouldRemove()
    {
		return gameObject == null;
    }
}
