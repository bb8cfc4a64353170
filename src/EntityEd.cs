using System;

using UnityEngine;

/// <summary>
/// Component for GameObjects responding to the editor to know if they are the start, goal or plain entities in the level.
/// </summary>
[AddComponentMenu("ED/EntityEd")]
public class EntityEd : MonoBehaviour
{
    /// <summary>
    /// Set per prefab. Awake rejects an entity marked as both goal and start.
    /// </summary>
    public bool isGoal;
    public bool isStart;

    /// <summary>
    /// Awake does not set this. The entity serializer assigns it after instantiating an editor
    /// prefab and writes it back on save.
    /// </summary>
    private string prefabName;

    /// <summary>
    /// Runs on every instantiation, including loads, so a bad prefab fails as soon as it is
    /// created.
    /// </summary>
    void Awake()
    {
        // Error checking.
        if (isStart && isGoal)
        {
            // A collider is required because WorldBounds reads its bounds.
            throw new ArgumentException("An entity can't be both the goal and start.");
        }

        // Check so a collider is attached.
        if (collider == null) {
            throw new ArgumentNullException("Must have a collider attached.");
        }
    }

    /// <summary>
    /// Gets if the entity is the level goal.
    /// </summary>
    public bool IsGoal
    {
        get
        {
            return isGoal;
        }
    }

    /// <summary>
    /// Gets if the entity is the level start.
    /// </summary>
    public bool IsStart
    {
        get
        {
            return isStart;
        }
    }

    /// <summary>
    /// Gets the world space bounds of the entity's collider.
    /// </summary>
    public Bounds WorldBounds
    {
        get
        {
            return collider.bounds;
        }
    }

    /// <summary>
    /// Gets or set the prefab name of this entity.
    /// </summary>
    public string PrefabName
    {
        get
        {
            return prefabName;
        }
        set
        {
            prefabName = value;
        }
    }
}
