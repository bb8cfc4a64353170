/*
 * Builds a ship object in the scene from a ship blueprint. It clones the "Ship" prefab from
 * Resources and adds one module per module blueprint under it, placed by grid offset. It then
 * lifts the object so its lowest renderer edge sits at the requested y. CreateShip also records
 * the blueprint and that lift on a ShipIdentifier, while the start-effect variant hands the lift
 * back through an out parameter. Both call Build only after the modules are placed and the object
 * is moved.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShipAssembler
{
    public static ShipIdentifier CreateShip(ShipBlueprint shipBlueprint, Vector3 position)
    {
        CompositeBuilder helper = CreateShipObject();

        List<ShipModule> modules = new List<ShipModule>();

        foreach (ShipBlueprint.ModuleBlueprint blueprint in shipBlueprint)
        {
            ShipModule module = blueprint.Blueprint.CreateInGameModule(helper.transform);
            // Offsets are grid cells relative to the root module, turned into local positions so
            // the modules move with the parent.
            module.transform.localPosition = ShipBuilderGrid.GetWorldOffset(blueprint.Offset);

            modules.Add(module);
        }

        // Make sure ShipIdentifier exists on ship
        ShipIdentifier identifier = helper.GetComponent<ShipIdentifier>();
        if (identifier == null)
        {
            identifier = helper.gameObject.AddComponent<ShipIdentifier>();
        }
        identifier.Blueprint = shipBlueprint;

        // Measured while the object still sits at the origin where CreateShipObject placed it, so
        // the result is a distance below the pivot.
        float heightOffset = GetHeightOffset(helper.transform.position.y, modules);

        // z is forced to 0, whatever z the caller passes.
        helper.transform.position = new Vector3(position.x, position.y + heightOffset, 0);
        identifier.OffsetY = heightOffset;


        // Build comes last, after every module is parented and the object is in its final place.
        helper.Build();

        return identifier;
    }

    /// <summary>
    /// Creates a ship for the start effect
    /// </summary>
    public static GameObject CreateShipForStartEffect(ShipBlueprint shipBlueprint, Vector3 position, out float heightOffset)
    {
        CompositeBuilder helper = CreateShipObject();

        List<ShipModule> modules = new List<ShipModule>();
        foreach (ShipBlueprint.ModuleBlueprint blueprint in shipBlueprint)
        {
            ShipModule module = blueprint.Blueprint.CreateInGameModule(helper.transform);
            module.transform.localPosition = ShipBuilderGrid.GetWorldOffset(blueprint.Offset);

            modules.Add(module);
        }

        heightOffset = GetHeightOffset(helper.transform.position.y, modules);

        helper.transform.position = new Vector3(position.x, position.y + heightOffset, 0);

        helper.Build();

        return helper.gameObject;
    }

    public static float GetHeightOffset(float objectY, List<ShipModule> modules)
    {
        // Starting from objectY keeps the result at zero or above, so a ship drawn wholly above
        // its pivot is not lowered.
        float lowestPoint = objectY;

        // Calculate height offset
        foreach (ShipModule shipModule in modules)
        {
            // A module with no renderer of its own uses the bounds of all its child renderers.
            if (shipModule.renderer == null)
            {
                Component[] renderers = shipModule.GetComponentsInChildren(typeof(Renderer));

                foreach (Renderer r in renderers)
                {
                    lowestPoint = Math.Min(lowestPoint, r.bounds.min.y);
                }
            }
            else
            {
                lowestPoint = Math.Min(lowestPoint, shipModule.renderer.bounds.min.y);
            }
        }

        // Example: objectY 0 and a lowest bound of -1.5 give 1.5, so a requested y of 2 puts the
        // pivot at 3.5.
        return objectY - lowestPoint;
    }

    private static CompositeBuilder CreateShipObject()
    {
        const string ResourcePath = "Ship";
        UnityEngine.Object resourceObj = Resources.Load(ResourcePath);

        GameObject shipObj = UnityEngine.Object.Instantiate(resourceObj, Vector3.zero, Quaternion.identity) as GameObject;
        return shipObj.GetComponent(typeof(CompositeBuilder)) as CompositeBuilder;
    }
}
