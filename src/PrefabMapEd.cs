/*
 * Builds two name-keyed lookups from the serialized prefab list when the asset is enabled, so a
 * stored prefab name can be turned back into its editor or game prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabMapEd : ScriptableObject
{
    public string version;
    public PrefabMapDataEd prefabData;

    private Dictionary<string, EntityEd> editorPrefabs;
    private Dictionary<string, GameObject> gamePrefabs;



    /// <summary>
    /// Throws KeyNotFoundException for a name that is not in the list.
    /// </summary>
    public EntityEd GetEditorPrefab(string prefabName)
    {
        return editorPrefabs[prefabName];
    }

    public GameObject GetGamePrefab(string prefabName)
    {
        return gamePrefabs[prefabName];
    }



    private void OnEnable()
    {
        editorPrefabs = new Dictionary<string, EntityEd>(prefabData.data.Length);
        gamePrefabs = new Dictionary<string, GameObject>(prefabData.data.Length);

        // A duplicate name makes Add throw, so every name in the data must be unique.
        foreach (PrefabMapDataInternalEd entry in prefabData.data)
        {
            editorPrefabs.Add(entry.name, entry.editorPrefab);
            gamePrefabs.Add(entry.name, entry.gamePrefab);
        }
    }

    private void OnDisable()
    {

    }
}
