using UnityEngine;

public class SaveLoadEd : MonoBehaviour
{
    private void Awake()
    {

    }



    public void ShowSave(WorldEd worldToSave)
    {

    }

    public void ShowLoad(WorldEd targetWorld)
    {
    }
}
