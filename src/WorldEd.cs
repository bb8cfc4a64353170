using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The world being edited: the entities placed in it and the level meta data.
/// </summary>
public class WorldEd : MonoBehaviour, IEnumerable<EntityEd>
{
    /// <summary>
    /// The settings (snap distance) of the grid the entities are placed on.
    /// </summary>
    public EditorSettingsEd editorSettings;

    /// <summary>
    /// The meta data of the level (name, description, parts and medal times).
    /// </summary>
    public CustomLevelMetaData MetaData;

    private List<EntityEd> entities = new List<EntityEd>();

    void Awake()
    {
        // Check so the editor settings are set.
        if (editorSettings == null) {
            throw new ArgumentNullException("editorSettings", "editorSettings is null.");
        }
    }

    /// <summary>
    /// Gets the number of entities in the world.
    /// </summary>
    public int EntityCount
    {
        get
        {
            return entities.Count;
        }
    }

    /// <summary>
    /// Adds a placed entity to the world.
    /// </summary>
    public void Add(EntityEd entity)
    {
        entities.Add(entity);
    }

    /// <summary>
    /// Destroys all the entities of the world.
    /// </summary>
    public void Clear()
    {
        foreach (EntityEd entity in entities) {
            Destroy(entity.gameObject);
        }

        entities.Clear();
    }

    /// <summary>
    /// Gets the grid point nearest to the position. The grid points lie snap distance apart on the x and y axes,
    /// where the lines of the grid cross; z is kept.
    /// </summary>
    public Vector3 SnapPosition(Vector3 position)
    {
        float snap = editorSettings.SnapDistance;

        return new Vector3(Mathf.Round(position.x / snap) * snap, Mathf.Round(position.y / snap) * snap, position.z);
    }

    public IEnumerator<EntityEd> GetEnumerator()
    {
        return entities.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return entities.GetEnumerator();
    }
}
