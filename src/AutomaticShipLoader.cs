using UnityEngine;


/// <summary>
/// Creates the default ship at the position of this object. Every frame this object keeps its X and Y coordinates
/// while its Z coordinate is set to zero.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Ship/Automatic Ship Loader")]
public class AutomaticShipLoader : MonoBehaviour
{
    #region Public Fields

    public SmoothCameraFollow MainCamera;

    #endregion Public Fields

    private void Awake()
    {
        Debug.LogError("Remove this component");
    }

    public ShipIdentifier CreateShip()
    {
        ShipBlueprint blueprint = null;
        if (blueprint == null) blueprint = ShipBlueprint.LoadDefaultShip();

        // The ship is spawned on the Z = 0 plane, whatever Z this object has.
        ShipIdentifier shipIdentifier = ShipAssembler.CreateShip(blueprint, new Vector3(transform.position.x, transform.position.y));

        shipIdentifier.FollowingCamera = MainCamera;

        return shipIdentifier;
    }

    private void Update()
    {
        Vector3 thisPos = transform.position;
        // The two-argument Vector3 constructor sets Z to zero. With ExecuteInEditMode this also
        // keeps the object on Z = 0 while the scene is being edited.
        transform.position = new Vector3(thisPos.x, thisPos.y);
    }
}
