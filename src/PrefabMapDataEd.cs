/*
 * Serialized list that pairs each prefab name with its editor and game prefab.
 */
using UnityEngine;

public class PrefabMapDataEd : ScriptableObject
{
    public PrefabMapDataInternalEd[] data;
}

[System.Serializable]
public class PrefabMapDataInternalEd
{
    public string name;
    public EntityEd editorPrefab;
    public GameObject gamePrefab;
}
