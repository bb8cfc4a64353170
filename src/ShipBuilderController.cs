using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Main API for controlling the ShipBuilder.
/// Everything that can be done by a controller is performed in this class.
/// </summary>
public partial class ShipBuilderController : MonoBehaviour
{
    #region Inner Classes

    /// <summary>
    /// Keeps track of other current ship modules that will be removed on the grid if the modules
    /// currently being moved happens to be placed there.
    /// </summary>
    private class ReplaceController
    {
        #region Private Fields

        /// <summary>
        /// All the ship modules that are disconnected from the root cabin if the modules are replaced.
        /// </summary>
        private List<ShipModuleSB> disconnectedModules;

        /// <summary>
        /// The other ship modules that are hidden if the modules are replaced.
        /// </summary>
        private List<ShipModuleSB> hiddenModules = new List<ShipModuleSB>();

        /// <summary>
        /// The main controller.
        /// </summary>
        private ShipBuilderController mainController;

        /// <summary>
        /// The current grid position trying to be replaced.
        /// </summary>
        private Point replaceGridPosition;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ShipBuilderController.ReplaceController class.
        /// </summary>
        public ReplaceController(ShipBuilderController mainController)
        {
            this.mainController = mainController;
            this.disconnectedModules = new List<ShipModuleSB>();
            this.hiddenModules = new List<ShipModuleSB>();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the grid of the ship.
        /// </summary>
        public ShipBuilderGrid Grid
        {
            get { return this.mainController.Grid; }
        }

        /// <summary>
        /// Gets the grid graph of the ship.
        /// </summary>
        public ShipBuilderGridGraph Graph
        {
            get { return this.mainController.Graph; }
        }

        #region Private Properties

        private ShipModuleCollection activeModules
        {
            get { return this.mainController.activeModules; }
            set { this.mainController.activeModules = value; }
        }

        #endregion Private Properties

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Replaces ship modules on the grid.
        /// </summary>
        /// <param name="screenPosition">The current screen position of the mouse.</param>
        /// <returns>True if the replacement happens instantly without the need for confirm.</returns>
        /// <exception cref="InvalidOperationException">
        /// When no modules were selected.
        /// </exception>
        public bool Replace(Point screenPosition)
        {
            if (this.activeModules == null)
            {
                throw new InvalidOperationException("Can't call Replace when no modules are selected.");
            }

            this.replaceGridPosition = this.Grid.GetGridPosition(screenPosition);

            bool result = true;
            // If the modules fit without displacing anything, the plain place path is used, and
            // nothing on the grid is hidden or disconnected.
            if (this.mainController.placeController.CanModulesSnap(this.replaceGridPosition) == (ShipBuilderController.PlaceController.SnapStatus.All))
            {
                // In the case that all the modules can snap, use the placeController instead
                this.mainController.placeController.placeGridPosition = this.replaceGridPosition;
                // ApplyPlace uses the startNodes that CanModulesSnap filled in on the line above.
                // That call must come first.
                this.mainController.placeController.ApplyPlace();
            }
            else if (this.CanAllModulesSnap(this.replaceGridPosition, true))
            {
                // Only a cut-off ship part needs confirmation. Modules that are simply covered are
                // replaced at once.
                if (this.disconnectedModules.Count > 0)
                {
                    // The modules are getting disconnected, so wait for response in the event
                    foreach (ShipModuleCollection.Node node in this.activeModules)
                    {
                        node.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostValid;
                    }
                    this.mainController.FireConfirmReplaceEvent();
                    // The controller stays in the waiting state until the main ApplyReplace or
                    // DiscardReplace is called. Those use the lists filled in by the check above.
                    result = false;
                }
                else
                {
                    this.ApplyReplace();
                }
            }
            else
            {
                // This also runs when nothing fits at all. The held modules are destroyed, not put
                // back.
                this.DiscardReplace();
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Apply the Replace operation.
        /// </summary>
        public void ApplyReplace()
        {
            // Remove the old shipModules
            foreach (var oldModule in this.disconnectedModules)
            {
                // It is valid that some shipModules was removed from runtime
                if (this.Grid.RemoveModule(oldModule, true))
                {
                    // A module listed twice, or one already gone, gets no second effect and no
                    // second count.
                    this.mainController.CreateDeleteEffect(oldModule.transform.position);

                    // The expected count goes up when the modules are removed. We need to keep track of this in such
                    // a way that FindBestRotate doesn't change these expectations.
                    this.mainController.ModuleTracker.ChangeExpectedAvailable(oldModule, 1);
                }
            }

            this.disconnectedModules.Clear();

            foreach (var module in this.hiddenModules)
            {
                this.Grid.RemoveModule(module, true);
                // Modules in hiddenModules are on the grid again after the trial restore, so they
                // are always removed and counted back as available.
                this.mainController.ModuleTracker.ChangeExpectedAvailable(module, 1);
            }

            this.hiddenModules.Clear();

            // Add all the new modules
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                // replaceGridPosition is set by Replace, so a deferred apply lands where the
                // confirmation was requested.
                Point p = this.replaceGridPosition + node.Offset;

                // These attaches should always succeed
                if (!this.Grid.AttachModule(p, node.Module, true))
                {
                    // The last CanAllModulesSnap at this position cleared room for every node, so
                    // a failed attach means the grid changed in between.
                    throw new Exception("Trying to replace modules even thou all can't be added to the grid.");
                }
                this.mainController.FireModuleEvent(this.mainController.OnModuleSnapped, node.Module);

                this.mainController.CreateAttachEffect(node.Module.transform.position);

                // When a target module is set, CheckShipTarget asks for key bindings instead, and
                // only for the target.
                if (node.Module.RequireKeyBinding &&
                    !node.Module.KeyBinding.HaveBinding &&
                    this.mainController.targetModule == null)
                {
                    this.mainController.FireModuleRequireKeyBindingEvent(node.Module);
                }
            }

            // The removals and attaches above are committed together.
            this.mainController.ModuleTracker.ApplyChanges();

            // Activate all modules and free the active modules
            this.activeModules = null;

            // All held modules are now on the grid, so none are destroyed when the selection is
            // released.
            this.mainController.replaceAudioSource.Play();
        }

        /// <summary>
        /// Discard all modules from the active modules and destroys them.
        /// </summary>
        public void DiscardReplace()
        {
            // Hidden and disconnected modules are shown again before the held modules are
            // destroyed.
            this.RestoreModuleRenderStatus();

            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                // Each held module is returned to the available count before it is destroyed.
                this.mainController.ModuleTracker.ChangeExpectedAvailable(node.Module, 1);
            }
            this.mainController.ModuleTracker.ApplyChanges();

            // Discard all modules
            this.mainController.RemoveNonSnappedModules(true);

            // No held module has Snapped status, so RemoveNonSnappedModules destroyed all of them.
            this.disconnectedModules.Clear();
            this.hiddenModules.Clear();

            this.mainController.deleteAudioSource.Play();
        }

        /// <summary>
        /// Find the best way to rotate the modules after being replaced on the grid.
        /// </summary>
        /// <param name="gridPosition">The position which the root module currently is at in the grid.</param>
        /// <returns>True we found a rotation that we can snap to, false otherwise.</returns>
        public bool FindBestRotation(Point gridPosition)
        {
            this.mainController.ModuleTracker.DiscardChanges();
            // Even without auto rotation, statuses and lists are refreshed for the current
            // orientation.
            if (this.mainController.DisableAutoRotate)
            {
                this.CanAllModulesSnap(gridPosition, true);
                return false;
            }

            // Initialize variables
            int bestRotation = 0;
            // Starting at -1 lets the first orientation that snaps win even when it uses zero snap
            // points. If no orientation snaps, bestRotation stays 0 and the modules go back to
            // their starting orientation.
            int bestRotationPointCount = -1;
            int bestRotationReplaceCount = int.MaxValue;
            int bestDisconnectedModules = int.MaxValue;

            // Calculate the rotation
            int rotation = this.activeModules.Count == 1 ? 1 : 2;
            // Groups turn only in steps of two, the even directions that
            // GetVerticalHorizontalCellNeighbors treats as vertical and horizontal. A single
            // module also tries the odd directions, so it gets twice as many passes.
            int loopCount = CellSnapPoint.MaxSnapDirections / rotation;

            // Each pass turns the collection relative to where the previous pass left it. The
            // trial orientations therefore fan out from the start: 0, +rotation, -rotation,
            // +2*rotation, -2*rotation and so on. With rotation 2, passes 0 to 3 try offsets 0,
            // +2, -2 and +4.
            for (int i = 0; i < loopCount; i++)
            {
                bool rotateLeft = (i & 1) == 1;
                int rotationAmount;

                if (rotateLeft)
                {
                    rotationAmount = i * rotation;
                }
                else
                {
                    rotationAmount = i * (-rotation);
                }

                // rotationAmount is a step from the previous pass, not from the start. Pass i = 2
                // with rotation 2 applies -4, which moves the collection from +2 to -2.
                this.activeModules.Rotate(rotationAmount);

                int rotationPointCount;

                // Trial runs count snap points but leave render status and affordability alone.
                // The final CanAllModulesSnap after the loop sets the visible status for the
                // chosen orientation.
                if (this.CanAllModulesSnap(gridPosition, true, out rotationPointCount, false, false))
                {
                    bool betterRotation = false;

                    // First priority is to maximize number of snap points used.
                    if (rotationPointCount > bestRotationPointCount)
                    {
                        betterRotation = true;

                        // Second priority is to minimize the number of replaced modules
                    }
                    else if (rotationPointCount == bestRotationPointCount)
                    {
                        // Ties on snap points go to the orientation that hides fewer modules on
                        // the grid. Remaining ties go to the one that cuts fewer modules off from
                        // the root. An orientation that is equal on all three keeps the earlier
                        // pass.
                        if (this.hiddenModules.Count < bestRotationReplaceCount)
                        {
                            betterRotation = true;

                            // Third priority is to minimize the number of disconnected modules
                        }
                        else if (this.hiddenModules.Count == bestRotationReplaceCount &&
                                this.disconnectedModules.Count < bestDisconnectedModules)
                        {
                            betterRotation = true;
                        }
                    }

                    // Save the values
                    if (betterRotation)
                    {
                        bestRotationPointCount = rotationPointCount;
                        bestRotationReplaceCount = this.hiddenModules.Count;
                        bestDisconnectedModules = this.disconnectedModules.Count;
                        bestRotation = i;
                    }
                }

                // The next loop iteration need new calculated expectations.
                this.mainController.ModuleTracker.DiscardChanges();
            }

            // Reset rotation and calculate best rotation
            int resetRotationAmount = loopCount / 2 * rotation;

            bool rotateBestLeft = (bestRotation & 1) == 1;
            int bestRotationAmount;

            if (rotateBestLeft)
            {
                // This rebuilds the absolute offset of pass bestRotation from the fan-out order.
                // Odd passes sit at ((i / 2) + 1) * rotation and even passes at -(i / 2) *
                // rotation. With rotation 2, i = 3 gives +4 and i = 4 gives -4. Both formulas must
                // stay in step with the loop above.
                bestRotationAmount = ((bestRotation / 2) + 1) * rotation;
            }
            else
            {
                bestRotationAmount = -(bestRotation / 2) * rotation;
            }

            // For an even MaxSnapDirections, the loop ends loopCount / 2 * rotation steps past the
            // start, which is half of MaxSnapDirections. Adding that half turn again makes one
            // full turn back to the start, and bestRotationAmount then applies the chosen offset.
            // For example, with rotation 2 and loopCount 4, the loop ends at +4 and the reset adds
            // another 4.
            this.activeModules.Rotate(resetRotationAmount + bestRotationAmount);

            this.CanAllModulesSnap(gridPosition, true);

            // If we have rotated, return true
            if (bestRotationAmount != 0 && this.activeModules.Count > 1)
            {
                // A single module never reports a rotation, so the caller does not reposition it
                // even when its orientation changed.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether all of the modules can snap to the current grid.
        /// </summary>
        /// <param name="gridPosition">The grid position the modules would be at.</param>
        /// <param name="setStatus">True if the modules status should be changed.</param>
        /// <returns>True if all of the modules can snap.</returns>
        public bool CanAllModulesSnap(Point gridPosition, bool setStatus)
        {
            int snapPointCount;
            // The public check never counts snap points and always checks affordability.
            return this.CanAllModulesSnap(gridPosition, false, out snapPointCount, setStatus, true);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Calculates how many snap points the placed modules use.
        /// The method need to be called when the modules are on the grid.
        /// </summary>
        /// <param name="gridPosition">The position of the root cabin.</param>
        private int CalculateSnapPointUsage(Point gridPosition)
        {
            int snapPointCount = 0;

            foreach (ShipModuleCollection.Node root in this.activeModules)
            {
                Point rootPosition = gridPosition + root.Offset;
                GridCell rootCell = this.Grid.cells[rootPosition.x, rootPosition.y];

                // This must run while the active modules sit on the grid at gridPosition. Any
                // other state is treated as misuse.
                if (rootCell.Module != root.Module)
                {
                    throw new InvalidOperationException();
                }

                GridCell[] neighbors = this.Graph.GetGridNeighbors(rootCell.Module, rootPosition);

                foreach (GridCell neighbor in neighbors)
                {
                    // Only contacts with modules outside the held collection count. Links between
                    // two held modules add nothing.
                    if (neighbor != null && !this.activeModules.Contains(neighbor.Module))
                    {
                        snapPointCount++;
                    }
                }
            }

            return snapPointCount;
        }

        /// <summary>
        /// Checks whether all of the modules can snap to the current grid.
        /// </summary>
        /// <param name="gridPosition">The grid position the modules would be at.</param>
        /// <param name="countSnapPoints">True if the number of snap points used should be calculated.</param>
        /// <param name="snapPointCount">From 1 - 9. 1 is the minimum output.</param>
        /// <param name="setStatus">True if the modules status should be changed.</param>
        /// <returns>True if all of the modules can snap.</returns>
        private bool CanAllModulesSnap(Point gridPosition, bool countSnapPoints, out int snapPointCount, bool setStatus, bool checkIfAfford)
        {
            // Pending tracker changes from an earlier trial are dropped, so counts never pile up
            // across trials.
            this.mainController.ModuleTracker.DiscardChanges();
            if (this.mainController.DisableSnapping)
            {
                // Snapping is disabled here, so the modules get CantSnap even when setStatus is
                // false, and the lists from the previous trial are left unchanged.
                snapPointCount = 0;
                foreach (ShipModuleCollection.Node node in this.activeModules)
                {
                    node.Module.RenderStatus = ShipModuleSB.Status.CantSnap;
                }
                return false;
            }

            var oldModules = new Dictionary<Point, ShipModuleSB>();

            //
            // Hide the modules currently on the grid
            //
            this.RestoreModuleRenderStatus();
            // Both lists describe only the latest trial. ApplyReplace consumes them, so they must
            // match the position and orientation being applied.
            this.disconnectedModules.Clear();
            this.hiddenModules.Clear();

            // The steps below run in a fixed order. Old modules leave their cells, the active
            // modules are attached, connectivity is checked with the active modules on the grid,
            // and only then is the grid restored. Any step moved after RestoreOldModules would see
            // the old ship.
            HideOldModules(gridPosition, setStatus, oldModules);

            bool canAllModulesAttach = AttachActiveModules(gridPosition, setStatus, oldModules);

            bool canAllModulesSnap = CheckConnectedToRoot(gridPosition, setStatus, canAllModulesAttach);

            List<ShipModuleSB> oldNeighbors = GetOldNeighbors(oldModules);

            MarkDisconnectedModules(setStatus, oldNeighbors, canAllModulesSnap, checkIfAfford);

            //
            // Calculates the result
            //
            if (countSnapPoints && canAllModulesSnap != false)
            {
                // This must run before RestoreOldModules. CalculateSnapPointUsage throws if a cell
                // no longer holds the active module it expects.
                snapPointCount = this.CalculateSnapPointUsage(gridPosition);
            }
            else
            {
                snapPointCount = 0;
            }

            // The grid is put back whatever the outcome, so this method leaves the grid as it
            // found it. Only render status, the two module lists and tracker changes remain.
            RestoreOldModules(gridPosition, oldModules, canAllModulesSnap, checkIfAfford);

            bool moduleAffordChanged = true;
            if (checkIfAfford)
            {
                moduleAffordChanged = CanAffordActiveModules(canAllModulesSnap, setStatus);
            }

            // When checkIfAfford is false, affordability is not checked and a snappable layout
            // returns true.
            return canAllModulesSnap ? moduleAffordChanged : false;
        }

        private Point HideOldModules(Point gridPosition, bool setStatus, Dictionary<Point, ShipModuleSB> oldModules)
        {
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                var p = gridPosition + node.Offset;
                var oldModule = this.Grid.RemoveModule(p, false);
                // It is valid that there was no old shipModule
                if (oldModule != null)
                {
                    // Each active node has its own offset, so positions do not repeat here.
                    // RemoveNeighbors skips positions already in oldModules, so later Add calls
                    // also get new keys.
                    oldModules.Add(p, oldModule);

                    if (setStatus)
                    {
                        oldModule.RenderStatus = ShipModuleSB.Status.Hide;
                    }

                    // These modules take their cells back in RestoreOldModules. ApplyReplace
                    // removes them for good.
                    this.hiddenModules.Add(oldModule);
                }
            }

            return gridPosition;
        }

        private bool AttachActiveModules(Point gridPosition, bool setStatus, Dictionary<Point, ShipModuleSB> oldModules)
        {
            // 
            // Check if all the modules can attach to the grid.
            // If a module can't attach.
            // Try to remove other modules that are occupying the neighbors of the new module.
            // This makes it possible to place a ship module on top of another ship module as long
            // as the new ship module is bigger than the old. subThrusters need a special treatment.
            //
            bool canAllModulesAttach = true;
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                var p = gridPosition + node.Offset;
                bool mayAttach;
                if (this.Grid.CanAttach(p, node.Module))
                {
                    // Attach can succeed.
                    mayAttach = true;
                }
                else
                {
                    // Attach will fail.
                    // Try to remove neighbors.
                    mayAttach = this.RemoveNeighbors(p, node.Module, oldModules, setStatus);
                }

                // Attaching is tried even after an earlier node failed, so every node gets a
                // render status in one pass.
                if (mayAttach)
                {
                    // CanAttach or a successful RemoveNeighbors has just cleared this cell, so a
                    // refusal here is treated as an internal error.
                    if (!this.Grid.AttachModule(p, node.Module, false))
                    {
                        throw new Exception("Somehow a replacing module can't be attached to the grid at " + p);
                    }
                }
                else
                {
                    canAllModulesAttach = false;
                }

                if (setStatus)
                {
                    node.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostValid;
                }
            }
            return canAllModulesAttach;
        }

        private bool CheckConnectedToRoot(Point gridPosition, bool setStatus, bool canAllModulesAttach)
        {
            // This part is two-sided.
            // The replacing modules was attached to the grid in the above step.
            // Now check if the replacing modules are connected to the ship, this means
            // that all modules that are not replacing need to be check.
            bool canAllModulesSnap = false;
            // Connectivity is checked from the root's grid position only, and only when every node
            // attached.
            if (canAllModulesAttach &&
                this.Graph.IsConnectedToRoot(gridPosition))
            {
                canAllModulesSnap = true;
            }

            // If modules can't snap, restore the modules removed from the grid
            if (!canAllModulesSnap)
            {
                // Restore all old modules, remove the replacing modules.
                if (setStatus)
                {
                    // The grid itself is restored later in RestoreOldModules for both outcomes.
                    // Only the ghosts are marked invalid here.
                    foreach (ShipModuleCollection.Node node in this.activeModules)
                    {
                        node.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostInvalid;
                    }
                }
            }

            return canAllModulesSnap;
        }

        private List<ShipModuleSB> GetOldNeighbors(Dictionary<Point, ShipModuleSB> oldModules)
        {
            // Save all other modules that are neighbors to the old modules
            // Their connection to root could have been cut off
            // (this includes modules that are connected to removed replacing modules)
            var oldNeighbors = new List<ShipModuleSB>();
            foreach (var oldModule in oldModules)
            {
                // Neighbors are taken from each displaced module's old cell. Cells that held
                // displaced modules are skipped, since those modules are accounted for separately.
                GridCell[] modules = this.Graph.GetGridNeighbors(oldModule.Value, oldModule.Key);

                foreach (GridCell cell in modules)
                {
                    if (cell != null &&
                        cell.Module != null &&
                        !oldNeighbors.Contains(cell.Module) &&
                        !oldModules.ContainsKey(cell.GridPosition))
                    {
                        oldNeighbors.Add(cell.Module);
                    }
                }
            }

            return oldNeighbors;
        }

        private void MarkDisconnectedModules(bool setStatus, List<ShipModuleSB> oldNeighbors, bool canAllModulesSnap, bool checkIfAfford)
        {
            // Check if all the modules are connected to the root.
            foreach (var node in oldNeighbors)
            {
                // The check runs while the active modules are still attached. A module that
                // reaches the root through a new module is therefore not marked disconnected.
                if (!this.Graph.IsConnectedToRoot(node.AttachedCell.GridPosition))
                {
                    var leafGroup = this.Graph.GetLeafGroup(node.AttachedCell.GridPosition, false);

                    foreach (ShipModuleCollection.Node leafNode in leafGroup)
                    {
                        // Ignore modules that are being replaced
                        if (this.activeModules.Contains(leafNode.Module))
                        {
                            continue;
                        }

                        if (setStatus)
                        {
                            leafNode.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostInvalid;
                        }

                        // Two old neighbors in the same leaf group add the same modules twice.
                        // ApplyReplace only raises the expected count when RemoveModule reports a
                        // removal.
                        this.disconnectedModules.Add(leafNode.Module);
                    }
                }
            }
        }

        private void RestoreOldModules(Point gridPosition, Dictionary<Point, ShipModuleSB> oldModules, bool canAllModulesSnap, bool checkIfAfford)
        {
            // Restore all modules back onto the grid.
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                Point p = gridPosition + node.Offset;
                // Each active module is taken off its trial cell first, so RestoreModule finds the
                // cell free.
                var removedModule = this.Grid.RemoveModule(p, false);
                if (removedModule != null && removedModule != node.Module)
                {
                    Debug.LogWarning("The removed module was not the one that was expected.");
                }
            }

            foreach (var oldModule in oldModules)
            {
                this.Grid.RestoreModule(oldModule.Key, oldModule.Value);
            }
        }

        private bool CanAffordActiveModules(bool canAllModulesSnap, bool setStatus)
        {
            bool moduleAffordChanged = true;
            // Check if we have expectancy available for the replacing modules
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                int expectancy = this.mainController.ModuleTracker.GetExpectedCount(node.Module);
                // A negative expected count means more of this module are in use than are
                // available.
                if (expectancy < 0)
                {
                    moduleAffordChanged = false;
                    if (setStatus && node.Module.RenderStatus != ShipModuleSB.Status.CantSnap)
                    {
                        node.Module.RenderStatus = ShipModuleSB.Status.CantAfford;
                    }
                }
            }

            return moduleAffordChanged;
        }

        private bool RemoveNeighbors(Point gridPosition, ShipModuleSB shipModule, Dictionary<Point, ShipModuleSB> oldModules, bool setStatusRaiseEvents)
        {
            // Get a list of horizontal and vertical neighbors
            List<GridCell> neighbors = this.GetVerticalHorizontalCellNeighbors(gridPosition, oldModules);
            bool result = false;

            // Subsets of neighbors are tried smallest first: all single neighbors, then pairs, and
            // so on. The first subset whose removal lets the module attach is kept, so as few
            // neighbors as possible are displaced.
            for (int i = 1, k = neighbors.Count; i <= k && !result; i++)
            {
                result = this.RemoveNeighbors(gridPosition, shipModule, oldModules, neighbors, 0, i, setStatusRaiseEvents);
            }

            return result;
        }

        /// <summary>
        /// Helper method for <see cref="RemoveNeighbors(Point, ShipModuleSB, Dictionary{Point, ShipModuleSB}, bool)"/>.
        /// </summary>
        /// <param name="setStatusRaiseEvents">True if the status of removed modules should be changed into OnlyShowGhostInvalid, else false.</param>
        private bool RemoveNeighbors(Point gridPosition, ShipModuleSB shipModule, Dictionary<Point, ShipModuleSB> oldModules, List<GridCell> neighbors, int startIndex, int neighborsLeftToRemove, bool setStatusRaiseEvents)
        {
            neighborsLeftToRemove--;
            // Choosing neighborsLeftToRemove more modules after this one must leave enough later
            // indices. With 4 neighbors and 2 to pick, the first index runs 0 to 2 and the second
            // runs from first + 1 to 3.
            for (int index = startIndex, k = neighbors.Count - neighborsLeftToRemove; index < k; index++)
            {
                GridCell current = neighbors[index];
                ShipModuleSB module = current.Module;

                // The neighbor is taken off the grid to test this combination. It is put back
                // below unless the deeper levels or the final CanAttach succeed.
                if (this.Grid.RemoveModule(current.Module, false))
                {
                    bool results = false;
                    if (neighborsLeftToRemove > 0)
                    {
                        results = this.RemoveNeighbors(gridPosition, shipModule, oldModules, neighbors, index + 1, neighborsLeftToRemove, setStatusRaiseEvents);
                    }
                    else
                    {
                        results = this.Grid.CanAttach(gridPosition, shipModule);
                    }

                    if (results)
                    {
                        // This runs only on the success path. Each recursion level records its own
                        // removed module as it returns, so oldModules gets exactly the chosen
                        // subset. The removed neighbors count as disconnected, which later makes
                        // Replace ask for confirmation.
                        oldModules.Add(current.GridPosition, module);

                        if (setStatusRaiseEvents)
                        {
                            module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostInvalid;
                        }

                        this.disconnectedModules.Add(module);

                        return true;
                    }

                    // Restore the module we deleted.
                    current.SnapModule(module, true);
                }
            }

            return false;
        }

        /// <summary>
        /// Get the surrounding vertical and horizontal cells from the specified grid position.
        /// </summary>
        /// <remarks>
        /// Used by <see cref="RemoveNeighbors(Point, ShipModuleSB, Dictionary{Point, ShipModuleSB}, bool)"/>.
        /// </remarks>
        /// <param name="gridPosition">The center grid position.</param>
        /// <param name="oldModules">The current list of old modules.</param>
        /// <returns>The surrounding cells.</returns>
        private List<GridCell> GetVerticalHorizontalCellNeighbors(Point gridPosition, Dictionary<Point, ShipModuleSB> oldModules)
        {
            var result = new List<GridCell>();

            // Only even direction indices are visited, and these are treated as the vertical and
            // horizontal neighbors.
            for (int i = 0; i < CellSnapPoint.MaxSnapDirections; i += 2)
            {
                Point p = gridPosition + Point.GetOffset((SnapDirection)i);

                // Out-of-range positions, cells already displaced in this trial and empty cells
                // are left out.
                if (ShipBuilderGrid.IsValidPosition(p) && !oldModules.ContainsKey(p))
                {
                    GridCell cell = this.Grid.cells[p.x, p.y];
                    if (cell.Module != null)
                    {
                        result.Add(cell);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Restore all render status modules that was previously modified.
        /// </summary>
        private void RestoreModuleRenderStatus()
        {
            // Modules from the previous trial go back to Snapped before the lists are cleared.
            // Otherwise they would stay hidden or ghosted.
            foreach (var module in this.disconnectedModules)
            {
                module.RenderStatus = ShipModuleSB.Status.Snapped;
            }

            foreach (var module in this.hiddenModules)
            {
                module.RenderStatus = ShipModuleSB.Status.Snapped;
            }
        }
        #endregion Private Methods

        #region Private Struct

        /// <summary>
        /// A module together with the grid position it should be restored to.
        /// </summary>
        private struct RestorePair
        {
            public Point GridPosition;
            public ShipModuleSB Module;

            public RestorePair(Point gridPosition, ShipModuleSB module)
            {
                GridPosition = gridPosition;
                Module = module;
            }
        }

        #endregion Private Struct
    }

    /// <summary>
    /// Represents a controller that moves a module and its parent's on the grid.
    /// </summary>
    private class PlaceController
    {
        #region Private Fields

        /// <summary>
        /// The main controller.
        /// </summary>
        private ShipBuilderController mainController;

        /// <summary>
        /// The private nodes we are trying to snap.
        /// </summary>
        private List<ShipModuleCollection.Node> startNodes;

        /// <summary>
        /// The grid position of the module that was last placed.
        /// </summary>
        internal Point placeGridPosition;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ShipBuilderController.PlaceController class.
        /// </summary>
        public PlaceController(ShipBuilderController mainController)
        {
            this.mainController = mainController;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets the grid of the ship.
        /// </summary>
        public ShipBuilderGrid Grid
        {
            get { return this.mainController.Grid; }
        }

        /// <summary>
        /// Gets the grid graph of the ship.
        /// </summary>
        public ShipBuilderGridGraph Graph
        {
            get { return this.mainController.Graph; }
        }

        #region Private Properties

        private ShipModuleCollection activeModules
        {
            get { return this.mainController.activeModules; }
            set { this.mainController.activeModules = value; }
        }

        #endregion Private Properties

        #endregion Public Properties

        #region Private Methods

        /// <summary>
        /// Place the selected modules on the grid.
        /// </summary>
        /// <param name="screenPosition">The current mouse position.</param>
        /// <returns>True if the placement happened instantly without need for confirm, otherwise false.</returns>
        public bool Place(Point screenPosition)
        {
            if (this.activeModules == null)
            {
                throw new InvalidOperationException("Can't call Place when no modules are selected.");
            }

            this.placeGridPosition = this.Grid.GetGridPosition(screenPosition);
            bool result = true;

            // The modules are tried in their current orientation. FindBestRotation has already
            // chosen it while moving.
            SnapStatus status = this.CanModulesSnap(this.placeGridPosition);
            if (status == SnapStatus.All)
            {
                this.ApplyPlace();
            }
            else if (status == SnapStatus.Some)
            {
                // With only some modules snapping, the ghosts show which ones will stay. The
                // caller must answer with ApplyPlace or DiscardPlace.
                this.ConvertModuleStatus();
                this.mainController.FireConfirmPlaceEvent();
                result = false;
            }
            else
            {
                // This also runs when no module can snap. The whole selection is destroyed.
                this.DiscardPlace();
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Moves the current selected ship module onto the grid.
        /// </summary>
        public void ApplyPlace()
        {
            // Each start node is a separate attempt to snap starting from that node. Modules
            // snapped from an earlier start can give later modules a neighbor to attach to.
            foreach (var startNode in this.startNodes)
            {
                this.activeModules.EnumerationStartNode = startNode;
                foreach (ShipModuleCollection.Node node in this.activeModules)
                {
                    // Modules that still fail to snap keep a status other than Snapped and are
                    // destroyed by RemoveNonSnappedModules below.
                    if (this.Grid.SnapModule(this.placeGridPosition + node.Offset, node.Module, true))
                    {
                        this.mainController.CreateAttachEffect(node.Module.transform.position);
                        this.mainController.FireModuleEvent(this.mainController.OnModuleSnapped, node.Module);

                        if (node.Module.RequireKeyBinding &&
                            !node.Module.KeyBinding.HaveBinding &&
                            this.mainController.targetModule == null)
                        {
                            this.mainController.FireModuleRequireKeyBindingEvent(node.Module);
                        }
                    }
                }
            }

            this.mainController.ModuleTracker.ApplyChanges();

            // Remove the modules that can't snap.
            this.mainController.RemoveNonSnappedModules(true);

            // Play an attachment sound
            this.mainController.attachAudioSource.Play();
        }

        /// <summary>
        /// Destroys the active modules and discard their expectancy.
        /// </summary>
        public void DiscardPlace()
        {
            // Nothing was snapped, so dropping pending tracker changes is enough before the
            // modules are destroyed.
            this.mainController.ModuleTracker.DiscardChanges();

            // Remove all not connected modules
            this.mainController.RemoveNonSnappedModules(true);

            // Play a delete sound
            this.mainController.deleteAudioSource.Play();
        }

        /// <summary>
        /// Find the best rotation for the current modules based on their orientation and their position to the mouse.
        /// </summary>
        /// <param name="gridPosition">The current mouse position on the grid, that the root module is snapped to.</param>
        /// <returns>True if a better rotation could be found.</returns>
        public bool FindBestRotation(Point gridPosition)
        {
            this.mainController.ModuleTracker.DiscardChanges();
            if (this.mainController.DisableAutoRotate)
            {
                this.CanModulesSnap(gridPosition);
                return false;
            }

            // Initialize variables
            int bestRotation = 0;
            int bestRotationPointCount = -1;

            // Calculate the rotation
            int rotation = this.activeModules.Count == 1 ? 1 : 2;
            // Groups step by two directions and single modules by one. loopCount covers each
            // reachable orientation once.
            int loopCount = CellSnapPoint.MaxSnapDirections / rotation;

            for (int i = 0; i < loopCount; i++)
            {
                bool rotateLeft = (i & 1) == 1;
                int rotationAmount;

                if (rotateLeft)
                {
                    rotationAmount = i * rotation;
                }
                else
                {
                    rotationAmount = i * (-rotation);
                }


                this.activeModules.Rotate(rotationAmount);

                int rotationPointCount;

                // CanSnap restores the grid before it returns. Each trial starts from the same
                // grid, with only the collection's orientation changed.
                SnapStatus status = this.CanSnap(gridPosition, this.activeModules.Root, true, out rotationPointCount);
                
                // Only orientations where every module snaps from the root are candidates. A
                // strictly higher point count is needed to replace an earlier pass.
                if (rotationPointCount > bestRotationPointCount &&
                    status == SnapStatus.All)
                {
                    // Save the values
                    bestRotationPointCount = rotationPointCount;
                    bestRotation = i;
                }


            }

            // Reset rotation and calculate best rotation
            int resetRotationAmount = loopCount / 2 * rotation;

            bool rotateBestLeft = (bestRotation & 1) == 1;
            int bestRotationAmount;
            
            if (rotateBestLeft)
            {
                // Same fan-out formula as the trial loop. Odd passes sit at ((i / 2) + 1) *
                // rotation and even passes at -(i / 2) * rotation.
                bestRotationAmount = ((bestRotation / 2) + 1) * rotation;
            }
            else
            {
                bestRotationAmount = -(bestRotation / 2) * rotation;
            }

            // The trial loop leaves the modules loopCount / 2 * rotation steps past the start,
            // which is half of MaxSnapDirections when that is even. Adding the same amount
            // completes a full turn before the best offset is applied.
            this.activeModules.Rotate(resetRotationAmount + bestRotationAmount);

            // This refreshes render status and startNodes for the final orientation, so a
            // following Place uses the chosen orientation.
            this.CanModulesSnap(gridPosition);

            // If we have rotated, return true
            if(bestRotationAmount != 0 && this.activeModules.Count > 1)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Check whether all modules can snap into their current position.
        /// </summary>
        /// <param name="gridPosition">The sample position.</param>
        /// <returns>True if all modules can snap, false otherwise.</returns>
        public SnapStatus CanModulesSnap(Point gridPosition)
        {
            // Tracker changes from earlier trials are dropped, so this check sees only committed
            // counts.
            this.mainController.ModuleTracker.DiscardChanges();
            if (this.mainController.DisableSnapping)
            {
                foreach (ShipModuleCollection.Node node in this.activeModules)
                {
                    node.Module.RenderStatus = ShipModuleSB.Status.CantSnap;
                }

                return SnapStatus.None;
            }
            
            // None is set here on purpose. All is the enum's zero value, so an unset SnapStatus
            // would read as All.
            SnapStatus result = SnapStatus.None;
            // startNodes is rebuilt on every check. ApplyPlace must follow the check for the same
            // position and orientation.
            startNodes = new List<ShipModuleCollection.Node>();


            // Every module starts as CantSnap. Each CanSnap trial below marks the modules it
            // added, so after the loop CanSnap covers every module that snapped from any start
            // node.
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                node.Module.RenderStatus = ShipModuleSB.Status.CantSnap;
            }

            int snapPoints;
            List<ShipModuleCollection.Node> snappableNodes = this.GetNodesThatCanSnap(gridPosition);
            foreach (var node in snappableNodes)
            {
                // Each candidate node is tried as the start of the enumeration. What fits can
                // depend on which modules were placed first.
                SnapStatus thisIterationResult = this.CanSnap(gridPosition, node, false, out snapPoints);
                if (thisIterationResult == SnapStatus.Some)
                {
                    this.startNodes.Add(node);
                    result = SnapStatus.Some;
                }
                else if (thisIterationResult == SnapStatus.All)
                {
                    // An earlier Some result has already added start nodes. The All node is still
                    // added and the loop stops.
                    if (this.startNodes.Count > 0)
                    {
                        // Impossible as startNodes need to get cleared after a replace.
                        // It is possible if a place call happens without a replace call
                        Debug.LogWarning("More than one node in placeStartNodes even thou all nodes can snap");
                    }

                    // Clear as a node cascade
                    this.startNodes.Add(node);
                    result = SnapStatus.All;
                    break;
                }
            }

            bool everyoneHaveAvailable = true;
            // Check if we can afford the modules
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                // Only modules that would actually be placed have to be affordable.
                if (node.Module.RenderStatus == ShipModuleSB.Status.CanSnap)
                {
                    int expectancy = this.mainController.ModuleTracker.GetExpectedCount(node.Module);
                    if (expectancy < 0)
                    {
                        everyoneHaveAvailable = false;
                        if (node.Module.RenderStatus != ShipModuleSB.Status.CantSnap)
                        {
                            node.Module.RenderStatus = ShipModuleSB.Status.CantAfford;
                        }
                    }
                }
            }

            // A single unaffordable module blocks the whole placement, even when the others snap.
            if (!everyoneHaveAvailable)
            {
                result = SnapStatus.None;
            }

            return result;
        }

        /// <summary>
        /// Gets a list of nodes that can snap to the grid.
        /// </summary>
        /// <param name="gridPosition">The position to which the root node is snapped.</param>
        private List<ShipModuleCollection.Node> GetNodesThatCanSnap(Point gridPosition)
        {
            List<ShipModuleCollection.Node> result = new List<ShipModuleCollection.Node>();

            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                Point p = gridPosition + node.Offset;
                node.Module.RenderStatus = ShipModuleSB.Status.CantSnap;

                // The test is per module, with no other held modules on the grid. It only picks
                // candidate start nodes for CanSnap.
                if (Grid.CanSnap(p, node.Module))
                {
                    result.Add(node);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if the active modules can snap.
        /// When <paramref name="rootNode"/> was used as root for rootPosition.
        /// </summary>
        /// <param name="gridPosition">The root module is snapped onto this position.</param>
        /// <param name="rootNode">The node used to snap to the grid.</param>
        /// <param name="snapPointCount">Output for the point count.</param>
        /// <returns>The status of the snap.</returns>
        private SnapStatus CanSnap(Point gridPosition, ShipModuleCollection.Node rootNode, bool countSnapPoints, out int snapPointCount)
        {
            List<Point> addedModules = new List<Point>();
            bool allNodesCanSnap = true;
            bool someNodesCanSnap = false;

            // Calculate the grid positions and add modules
            this.activeModules.EnumerationStartNode = rootNode;
            // Nodes are enumerated from rootNode. Modules placed earlier in the enumeration are on
            // the grid when later ones are tested.
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                Point p = gridPosition + node.Offset;
                if (this.AddAndSetStatus(p, node.Module))
                {
                    addedModules.Add(p);
                    someNodesCanSnap = true;
                }
                else
                {
                    allNodesCanSnap = false;
                }
            }

            snapPointCount = 0;

            // Calculate
            if (countSnapPoints)
            {
                this.activeModules.EnumerationStartNode = rootNode;

                foreach (ShipModuleCollection.Node node in this.activeModules)
                {
                    Point p = gridPosition + node.Offset;

                    if(ShipBuilderGrid.IsValidPosition(p))
                    {
                        GridCell cell = this.Grid.cells[p.x, p.y];

                        // Points are counted only where this node's own module ended up in the
                        // cell.
                        if (cell.Module == node.Module)
                        {
                            snapPointCount += this.Grid.cells[p.x, p.y].CalculateSnapPointUsage();
                        }
                    }
                }
            }

            // Remove the added modules
            foreach (var p in addedModules)
            {
                // Every trial module is removed again, so the grid is unchanged when the method
                // returns. Their render status is left for the caller.
                this.Grid.RemoveModule(p, false);
            }

            if (allNodesCanSnap)
            {
                return SnapStatus.All;
            }
            else if (someNodesCanSnap)
            {
                return SnapStatus.Some;
            }
            else
            {
                return SnapStatus.None;
            }
        }

        private bool AddAndSetStatus(Point gridPosition, ShipModuleSB module)
        {
            if (ShipBuilderGrid.IsValidPosition(gridPosition) &&
                this.Grid.SnapModule(gridPosition, module, false))
            {
                // Render status is how the trial result reaches CanModulesSnap and
                // ConvertModuleStatus.
                module.RenderStatus = ShipModuleSB.Status.CanSnap;
                return true;
            }

            return false;

        }

        /// <summary>
        /// Converts all the active modules status from CanSnap and CantSnap into OnlyShowGhostValid and OnlyShowGhostInvalid.
        /// </summary>
        private void ConvertModuleStatus()
        {
            // Every module that is not CanSnap becomes an invalid ghost, including CantAfford.
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                if (node.Module.RenderStatus == ShipModuleSB.Status.CanSnap)
                {
                    node.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostValid;
                }
                else
                {
                    node.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostInvalid;
                }
            }
        }

        #endregion Private Methods

        #region Inner Classes

        /// <summary>
        /// Represents how many of the modules that snapped. (Shortened CanSnapStatus).
        /// </summary>
        public enum SnapStatus
        {
            /// <summary>
            /// All modules snaps.
            /// </summary>
            All,

            /// <summary>
            /// Some, but not all, modules snaps.
            /// </summary>
            Some,

            /// <summary>
            /// None of the modules snaps.
            /// </summary>
            None,
        }

        #endregion Inner Classes
    }

    #endregion Inner Class

    #region Private Struct

    /// <summary>
    /// World position and rotation of one open-slot glow effect.
    /// </summary>
    private struct SnapPoint
    {
        public Vector3 Position;
        public Quaternion Rotation;

        public SnapPoint(Vector3 position, Quaternion rotation)
        {
            Position = position;
            Rotation = rotation;
        }
    }

    #endregion Private Struct

    #region Delegates

    /// <summary>
    /// Represents a simple event handler.
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// Represents a single module event handler for a module that needs to be added to the blueprint. Could be key requirement.
    /// </summary>
    /// <param name="module">The module that snapped to the ship.</param>
    public delegate void CallbackModule(ShipModuleSB module);

    /// <summary>
    /// Represents a single module event handler for module events.
    /// </summary>
    /// <param name="module">The module in question.</param>
    /// <param name="gridPosition">The position that the module.</param>
    public delegate void CallbackModulePosition(ShipModuleSB module, Point gridPosition);

    #endregion Delegates

    #region Public Events

    /// <summary>
    /// Represents a callback if the player attempts to snap a module that requires keyBindings but have no bound.
    /// </summary>
    public event CallbackModule OnModuleRequireKeyBinding;

    /// <summary>
    /// Represents a callback if the player have snapped a module.
    /// </summary>
    public event CallbackModule OnModuleSnapped;

    /// <summary>
    /// Represents a callback if the player thrown away a module.
    /// </summary>
    public event CallbackModule OnModuleDiscarded;

    /// <summary>
    /// Represents a callback if the player picked up a module from the grid.
    /// </summary>
    public event CallbackModulePosition OnModuleGrabbed;

    /// <summary>
    /// Represents a callback if the player have accepted the current ship.
    /// </summary>
    public event Callback OnApply;

    /// <summary>
    /// Represents a callback if the player have rejected the changes to the blueprint.
    /// </summary>
    public event Callback OnDiscard;

    /// <summary>
    /// Represents a callback that asks if the player confirm a replace operation.
    /// </summary>
    public event Callback OnConfirmReplace;

    /// <summary>
    /// Represents a callback that asks if the player confirm a place operation.
    /// </summary>
    public event Callback OnConfirmPlace;

    /// <summary>
    /// Represents a callback that states the ship prefab matched the used blueprint.
    /// </summary>
    public event Callback OnBlueprintMatched;

    /// <summary>
    /// Represents a callback for when the correct module is snapped.
    /// </summary>
    public event Callback OnModuleMatched;

    /// <summary>
    /// Represents a callback for when a wrong module is snapped.
    /// </summary>
    public event Callback OnModuleNotMatched;

    #endregion Public Events

    #region Public Methods

    /// <summary>
    /// Gets the current ship blueprint loaded into the shipBuilder.
    /// </summary>
    public ShipBlueprint GetCurrentBlueprint()
    {
        return this.history.CurrentBlueprint;
    }

    #endregion Public Methods

    #region Public Properties

    /// <summary>
    /// Moves tutorial ghosts along z, apart from modules placed at z = 0.
    /// </summary>
    public float TutorialGhostOffset = 10f;

    /// <summary>
    /// Gets whether or not the controller has any modules selected.
    /// </summary>
    public bool HasModulesSelected
    {
        // activeModules is non-null exactly while modules are held.
        get { return this.activeModules != null; }
    }

    /// <summary>
    /// Gets the module tracker used by the shipBuilder.
    /// </summary>
    public ShipBuilderModuleTracker ModuleTracker
    {
        get
        {
            // The tracker is shared through Profiles, not owned by this controller.
            return Profiles.ModuleTracker;
        }
    }

    /// <summary>
    /// Gets the index of the current state of the blueprint that the controller currently has.
    /// </summary>
    public int HistoryIndex
    {
        get { return this.history.ActiveIndex; }
    }

    /// <summary>
    /// Enter the ship builder.
    /// </summary>
    /// <param name="shipBlueprint"></param>
    public void EnterShipBuilder(ShipBlueprint shipBlueprint)
    {
        // startingShip is what Reset goes back to. History starts from the same blueprint.
        this.startingShip = shipBlueprint.Clone();

        // Reset variables
        this.history = new ShipBuilderHistory(this.startingShip);
        // The snapping, auto rotate and open slot flags are re-enabled on every entry, whatever
        // the previous session set.
        this.markedModules.Clear();

        // Enable features
        this.DisableSnapping = false;
        this.DisableAutoRotate = false;
        this.DisableOpenSlotEffect = false;

        // Populate the grid
        this.PopulateGrid(this.startingShip);
    }

    /// <summary>
    /// Exit the current shipBuilder and return a ship blueprint.
    /// </summary>
    public ShipBlueprint ExitShipBuilder()
    {
        // Held modules are destroyed, not counted back into the tracker, before the blueprint is
        // read.
        if (this.activeModules != null)
        {
            RemoveNonSnappedModules(false);
        }

        // The blueprint must be built before the grid is cleared.
        ShipBlueprint result = this.CreateBlueprintFromGrid();

        this.Grid.Clear();
        this.HideOpenSnapPoints();

        return result;
    }

    /// <summary>
    /// Reset the ship builder.
    /// </summary>
    public void Reset()
    {
        this.RestoreMarkedModules();
        // History only gets a new entry when the ship differs, so repeated resets do not stack
        // identical states.
        if (!EqualityComparer<ShipBlueprint>.Default.Equals(this.startingShip, this.history.CurrentBlueprint))
        {
            this.history.Do(this.startingShip);
        }
        this.PopulateGrid(this.startingShip);
        this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Undo the previous operation.
    /// </summary>
    public void Undo()
    {
        if (this.activeModules != null)
        {
            // Undo rebuilds the grid, which would lose modules that are being held.
            throw new Exception("Can only undo when no modules are selected");
        }

        if (this.history.UndoCount > 0)
        {
            this.history.Undo();
            this.undoAudioSource.Play();
            this.PopulateGrid(this.history.CurrentBlueprint);
        }
    }

    /// <summary>
    /// Redo the previous operation.
    /// </summary>
    public void Redo()
    {
        if (this.activeModules != null)
        {
            throw new Exception("Can only redo when no modules are selected");
        }

        if (this.history.RedoCount > 0)
        {
            this.history.Redo();
            this.redoAudioSource.Play();
            this.PopulateGrid(this.history.CurrentBlueprint);
        }
    }

    /// <summary>
    /// Gets whether or not the controller can undo.
    /// </summary>
    public bool CanUndo()
    {
        // These match the guards in Undo and Redo. The UI can disable the buttons instead of
        // catching the exception.
        return this.history.UndoCount > 0 && this.activeModules == null;
    }

    /// <summary>
    /// Gets whether or not the controller can redo.
    /// </summary>
    public bool CanRedo()
    {
        return this.history.RedoCount > 0 && this.activeModules == null;
    }

    /// <summary>
    /// Replace the current ship on the grid by another one.
    /// </summary>
    /// <param name="newShip">The new ship.</param>
    /// <param name="resetHistory">True if the history should be reset.</param>
    public void ReplaceCurrentShip(ShipBlueprint newShip, bool resetHistory)
    {
        if (resetHistory)
        {
            this.history.Clear();
        }

        this.PopulateGrid(newShip);
        // After clearing, the new ship becomes the first history entry.
        this.history.Do(newShip);
    }

    #region Building

    /// <summary>
    /// Places the active modules on the ship.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    public void Place(Point screenPosition)
    {
        // Nothing may change the grid while a confirmation or key binding answer is pending.
        this.ThrowIfWaitingForResponse();
        if (this.activeModules == null)
        {
            return;
        }

        // Hover highlights are cleared first, so they do not end up in the saved blueprint as
        // ghosts.
        this.RestoreMarkedModules();

        // When the placement waits for confirmation, the grid is unchanged. SaveGridToHistory then
        // finds an equal blueprint and adds no entry.
        this.placeController.Place(screenPosition);

        // CheckShipTarget compares this position with the target module position.
        this.lastModulePosition = this.Grid.GetGridPosition(screenPosition);
        this.SaveGridToHistory();
        this.ResetGridPositionCache();

        this.CheckShipTarget();
        this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Replace the current ship modules with the selected ones.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    public void Replace(Point screenPosition)
    {
        this.ThrowIfWaitingForResponse();
        if (this.activeModules == null)
        {
            return;
        }

        this.RestoreMarkedModules();

        // The return value is not used. A pending confirmation is tracked by
        // waitForReplaceResponse.
        this.replaceController.Replace(screenPosition);
        this.lastModulePosition = this.Grid.GetGridPosition(screenPosition);
        this.SaveGridToHistory();
        this.ResetGridPositionCache();

        this.CheckShipTarget();
        this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Apply the Replace operation. 
    /// </summary>
    /// <remarks>
    /// This method should be called after OnReplace is raised.
    /// </remarks>
    public void ApplyReplace()
    {
        // Check state
        if (!this.waitForReplaceResponse)
        {
            throw new Exception("Can only call the ApplyReplace method when the OnConfirmReplace event have been raised.");
        }

        // The flag is cleared before applying. The apply may raise a key binding request, and that
        // sets its own wait flag.
        this.waitForReplaceResponse = false;

        this.replaceController.ApplyReplace();

        // If the apply raised a key binding request, SaveGridToHistory skips saving here, and
        // ModuleSettingsChanged saves instead.
        this.SaveGridToHistory();
        this.FireApplyEvent();
        this.CheckShipTarget();
        this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Discard the Replace operation.        
    /// </summary>
    /// <remarks>
    /// This method should be called after OnReplace is raised.
    /// </remarks>
    public void DiscardReplace()
    {
        // Check state
        if (!this.waitForReplaceResponse)
        {
            throw new Exception("Can only call the DiscardReplace method when the OnConfirmReplace event have been raised.");
        }

        this.waitForReplaceResponse = false;

        this.replaceController.DiscardReplace();

        this.FireDiscardEvent();
        this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Apply the Place operation.
    /// </summary>
    /// <remarks>
    /// This method should be called after OnPlace is raised.
    /// </remarks>
    public void ApplyPlace()
    {
        // Check state
        if (!this.waitForPlaceResponse)
        {
            throw new Exception("Can only call the ApplyPlace method when the OnConfirmPlace event have been raised.");
        }

        this.waitForPlaceResponse = false;

        this.placeController.ApplyPlace();

        this.SaveGridToHistory();
        this.FireApplyEvent();
        this.CheckShipTarget();
        this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Discard the place operation.
    /// </summary>
    /// <remarks>
    /// This method should be called after OnPlace is raised.
    /// </remarks>
    public void DiscardPlace()
    {
        // Check state
        if (!this.waitForPlaceResponse)
        {
            throw new Exception("Can only call the DiscardPlace method when the OnConfirmPlace event have been raised.");
        }

        this.waitForPlaceResponse = false;

        this.placeController.DiscardPlace();

        this.FireDiscardEvent();
        this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Signalizes that the custom key settings have been changed.
    /// The set operation don't need to succeed, because the method store that a attempt to
    /// change the settings have been made.
    /// </summary>
    /// <remarks>
    /// This method should be called after OnModuleRequireKeyBinding is raised.
    /// The call don't indicate whether or not a new key set have been made, just that the attempt to change the settings are done.
    /// </remarks>
    public void ModuleSettingsChanged()
    {
        // The wait ends whether or not a binding was set. The history entry saved here includes
        // whatever binding now exists.
        this.waitForKeyBindingResponse = false;
        this.SaveGridToHistory();
    }

    /// <summary>
    /// Clears up the current selection without removing any modules.
    /// </summary>
    /// <param name="showEffects">True if effects should be shown.</param>
    public void DiscardSelection(bool showEffects)
    {
        this.ThrowIfWaitingForResponse();

        this.RestoreMarkedModules();

       // Held modules go back to the available count before they are destroyed. Snapped ones are
       // kept by RemoveNonSnappedModules.
       if (this.activeModules != null)
        {
            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                this.ModuleTracker.ChangeExpectedAvailable(node.Module, 1);
            }
            this.ModuleTracker.ApplyChanges();

            this.RemoveNonSnappedModules(showEffects);
        }

       this.SaveGridToHistory();
       this.HideOpenSnapPoints();
    }

    /// <summary>
    /// Creates a copy of the currently selected modules and groups it up.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    public void CloneGroup(Point screenPosition)
    {
        this.ThrowIfWaitingForResponse();
        if (this.activeModules != null)
        {
            throw new Exception("Grabbing new modules before the old are released");
        }

        this.RestoreMarkedModules();

        // The group leaves the grid without OnModuleGrabbed. CloneActiveModules then puts copies
        // in the same cells, so the grid keeps its shape and the originals are held.
        GrabGroup(screenPosition, true);

        // Without a leaf group at this cell, a single module is cloned instead.
        if (this.activeModules == null)
        {
            // The new modules is empty
            this.Clone(screenPosition);
        }
        else
        {
            this.CloneActiveModules(screenPosition);
            if (this.HideMouseCursor)
            {
                Cursor.Visible = false;
            }
            this.ShowOpenSnapPoints();
        }

        this.ResetGridPositionCache();
        this.cloneAudioSource.Play();
    }

    /// <summary>
    /// Clone the module selected at the screenPosition.
    /// </summary>
    /// <param name="screenPosition"></param>
    public void Clone(Point screenPosition)
    {
        this.ThrowIfWaitingForResponse();
        if (this.activeModules != null)
        {
            throw new Exception("Grabbing new modules before the old are released");
        }

        this.RestoreMarkedModules();

        Point gridPosition = this.Grid.GetGridPosition(screenPosition);
        // The original becomes the held module, and CloneActiveModules fills its cell again with a
        // copy.
        ShipModuleSB module = this.Grid.RemoveModule(gridPosition, false);

        if (module != null)
        {
            this.activeModules = new ShipModuleCollection(module);
            this.CloneActiveModules(screenPosition);
            if (this.HideMouseCursor)
            {
                Cursor.Visible = false;
            }
            this.ShowOpenSnapPoints();
        }

        this.ResetGridPositionCache();
        this.cloneAudioSource.Play();
    }

    /// <summary>
    /// Clone the specified module.
    /// </summary>
    /// <param name="module"></param>
    public void Clone(ShipModuleSB module)
    {
        this.ThrowIfWaitingForResponse();
        if (this.activeModules != null)
        {
            throw new Exception("Grabbing new modules before the old are released");
        }

        this.RestoreMarkedModules();

        // The given module stays where it is. Only the new copy is held, and it uses up one of
        // that module's available count.
        ShipModuleSB cloneModule = ShipModuleSB.Clone(module);
        cloneModule.SetParent(this.GeneratedObjectsFolder.transform);

        this.activeModules = new ShipModuleCollection(cloneModule);
        this.ResetGridPositionCache();

        if (this.HideMouseCursor)
        {
            Cursor.Visible = false;
        }

        this.ModuleTracker.ChangeExpectedAvailable(module, -1);
        this.ModuleTracker.ApplyChanges();

        this.ShowOpenSnapPoints();
        this.cloneAudioSource.Play();
    }

    /// <summary>
    /// Rotate the active modules as they are being normally placed.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    /// <param name="rotateLeft">True if modules should be rotated left.</param>
    public void RotateNormal(Point screenPosition, bool rotateLeft)
    {
        this.ThrowIfWaitingForResponse();

        if (this.activeModules == null)
        {
            return;
        }
        
        this.RestoreMarkedModules();

        // The color refresh below uses the placement rules.
        this.activeModules.Rotate(rotateLeft);

        // Update the status of the color
        Point p = this.Grid.GetGridPosition(screenPosition);
        this.placeController.CanModulesSnap(p);

        this.rotateAudioSource.Play();
    }

    /// <summary>
    /// Rotate the active modules as they were being replaced.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    /// <param name="rotateLeft">True if modules should be rotated left.</param>
    public void RotateReplace(Point screenPosition, bool rotateLeft)
    {
        this.ThrowIfWaitingForResponse();
        
        if (this.activeModules == null)
        {
            return;
        }
        
        this.RestoreMarkedModules();

        this.activeModules.Rotate(rotateLeft);

        // Update the status of the color
        Point p = this.Grid.GetGridPosition(screenPosition);
        // The color refresh uses the replace rules, so covered and cut-off modules are shown as
        // ghosts.
        this.replaceController.CanAllModulesSnap(p, true);

        this.rotateAudioSource.Play();
    }

    /// <summary>
    /// Sets the position of the currently selected modules
    /// </summary>
    /// <param name="screenPosition">The mouse position</param>
    public void MoveToNormal(Point screenPosition)
    {
        this.ThrowIfWaitingForResponse();
        
        if (this.activeModules == null)
        {
            return;
        }
        
        this.RestoreMarkedModules();

        Point p = this.Grid.GetGridPosition(screenPosition);
        // The modules follow the mouse every call. Only the rotation search is limited to grid
        // cell changes.
        this.MoveModules(p, screenPosition);

        // Move back the modules to their old render status
        // MoveModules always snaps the root onto the grid.
        foreach (ShipModuleCollection.Node node in this.activeModules)
        {
            // Snap checks change ghost and real visibility, so the configured visibility is set
            // again here.
            node.Module.ShowGhostModule = this.ShowGhostModule;
            node.Module.ShowRealModule = this.ShowRealModule;
        }

        // Most movements doesn't alter the grid position.
        // So a cache can be applied to the function.
        if (p != this.lastMoveGridPosition)
        {
            // The search runs once per grid cell. Staying in the same cell keeps the current
            // orientation.
            bool rotate = this.placeController.FindBestRotation(p);
            
            if (rotate)
            {
                // Update modules position, as they might have been rotated.
                this.MoveModules(p, screenPosition);
            }

            // ResetGridPositionCache is called after grabs and placements, so the next move runs
            // the rotation search.
            this.lastMoveGridPosition = p;
        }
    }

    /// <summary>
    /// Sets the position of the currently selected modules.
    /// </summary>
    /// <param name="screenPosition">The mouse position</param>
    public void MoveToReplace(Point screenPosition)
    {
        this.ThrowIfWaitingForResponse();
        
        if (this.activeModules == null)
        {
            return;
        }
        
        this.RestoreMarkedModules();

        Point p = this.Grid.GetGridPosition(screenPosition);
        this.MoveModules(p, screenPosition);

        // Move back the modules to their old render status
        // MoveModules always snaps the root onto the grid.
        foreach (ShipModuleCollection.Node node in this.activeModules)
        {
            node.Module.ShowGhostModule = this.ShowGhostModule;
            node.Module.ShowRealModule = this.ShowRealModule;
        }

        // Most movements don't alter the grid position.
        // So a cache can be applied to the function.
        if (p != this.lastMoveGridPosition)
        {
            bool rotate = this.replaceController.FindBestRotation(p);

            if (rotate)
            {
                // Update modules position, as they might have been rotated.
                this.MoveModules(p, screenPosition);
            }

            this.lastMoveGridPosition = p;
        }
    }

    /// <summary>
    /// Grabs a ship module at the screenPosition.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    public void GrabSingle(Point screenPosition)
    {
        this.ThrowIfWaitingForResponse();
        if (this.activeModules != null)
        {
            throw new Exception("Grabbing new modules before the old are released");
        }

        this.RestoreMarkedModules();

        Point gridPosition = this.Grid.GetGridPosition(screenPosition);

        // Only a leaf can be grabbed on its own, so the rest of the ship stays connected to the
        // root.
        if (this.Graph.IsLeaf(gridPosition))
        {
            ShipModuleSB module = this.Grid.RemoveModule(gridPosition, false);

            if (module != null)
            {
                this.activeModules = new ShipModuleCollection(module);
                this.FireModuleEvent(this.OnModuleGrabbed, module, gridPosition);

                // A grabbed module is shown as snappable right away, before the first move.
                module.RenderStatus = ShipModuleSB.Status.CanSnap;

                if (this.HideMouseCursor)
                {
                    Cursor.Visible = false;
                }
                this.ShowOpenSnapPoints();
                this.detachAudioSource.Play();
            }
        }

        this.ResetGridPositionCache();
    }

    /// <summary>
    /// Grabs all leaves at the screenPosition.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    public void GrabGroup(Point screenPosition)
    {
        GrabGroup(screenPosition, false);
    }

    private void GrabGroup(Point screenPosition, bool usedByClone)
    {
        this.ThrowIfWaitingForResponse();
        if (this.activeModules != null)
        {
            throw new Exception("Grabbing new modules before the old are released");
        }

        this.RestoreMarkedModules();

        Point gridPosition = this.Grid.GetGridPosition(screenPosition);

        // The clicked cell is taken as the collection's root position. Node offsets are relative
        // to it, as the event positions below assume.
        this.activeModules = this.Graph.GetLeafGroup(gridPosition, true);

        if (this.activeModules != null)
        {
            this.ResetGridPositionCache();

            foreach (ShipModuleCollection.Node node in this.activeModules)
            {
                // When cloning, the originals are about to be replaced by copies, so no grab is
                // reported.
                if (!usedByClone)
                {
                    this.FireModuleEvent(this.OnModuleGrabbed, node.Module, gridPosition + node.Offset);
                }
                node.Module.RenderStatus = ShipModuleSB.Status.CanSnap;
            }

            if (this.HideMouseCursor)
            {
                Cursor.Visible = false;
            }
            this.ShowOpenSnapPoints();
            this.detachAudioSource.Play();
        }
    }

    /// <summary>
    /// Gets the module at the specified position.
    /// </summary>
    /// <param name="screenPosition">The current mouse position.</param>
    public ShipModuleSB GetModule(Point screenPosition)
    {
        Point gridPosition = this.Grid.GetGridPosition(screenPosition);
        // Positions off the grid return null instead of indexing outside cells.
        if (ShipBuilderGrid.IsValidPosition(gridPosition))
        {
            return this.Grid.cells[gridPosition.x, gridPosition.y].Module;
        }
        return null;
    }

    /// <summary>
    /// Get all modules grabbed.
    /// </summary>
    public List<ShipModuleSB> GetModules()
    {
        if (this.activeModules == null)
        {
            return null;
        }

        List<ShipModuleSB> result = new List<ShipModuleSB>(this.activeModules.Count);
        foreach (ShipModuleCollection.Node node in this.activeModules)
        {
            result.Add(node.Module);
        }

        return result;
    }

    #endregion Building

    /// <summary>
    /// Create a blueprint from the current state of the builder.
    /// </summary>
    public ShipBlueprint CreateBlueprintFromGrid()
    {
        // The cabin goes into CreateFromScratch, and only non-cabin modules are added below.
        ShipBlueprint result = ShipBlueprint.CreateFromScratch(this.Grid.cabin.Blueprint);

        for (int x = 0; x < 21; x++)
        {
            for (int y = 0; y < 21; y++)
            {
                GridCell current = this.Grid.cells[x, y];
                ShipModuleSB module = current.Module;

                if (module != null && !module.IsCabin)
                {
                    // Offsets are stored relative to the cabin. PopulateGrid adds CabinPosition
                    // back, so the two stay inverse.
                    result.AddModule(module.Blueprint, current.GridPosition - Grid.CabinPosition);
                }
            }
        }

        return result;
    }

    public void ShowSingleGrabEffect(Point screenPosition)
    {
        if (this.activeModules != null)
        {
            return;
        }

        Point gridPosition = Grid.GetGridPosition(screenPosition);
        this.RestoreMarkedModules();
        // Only a grabbable leaf is highlighted, and never the cabin.
        if (this.Graph.IsLeaf(gridPosition))
        {
            ShipModuleSB module = Grid.cells[gridPosition.x, gridPosition.y].Module;
            if (module != null && !module.IsCabin)
            {
                module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostValid;
                this.markedModules.Add(module);
            }
        }
    }

    public void ShowSingleCloneEffect(Point screenPosition)
    {
        if (this.activeModules != null)
        {
            return;
        }

        Point gridPosition = Grid.GetGridPosition(screenPosition);
        this.RestoreMarkedModules();
        if (ShipBuilderGrid.IsValidPosition(gridPosition))
        {
            ShipModuleSB module = Grid.cells[gridPosition.x, gridPosition.y].Module;
            
            if (module != null && !module.IsCabin)
            {
                module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostValid;
                this.markedModules.Add(module);
            }
        }
    }

    public void ShowGroupGrabEffect(Point screenPosition)
    {
        if (this.activeModules != null)
        {
            return;
        }

        Point gridPosition = Grid.GetGridPosition(screenPosition);
        this.RestoreMarkedModules();
        var leafGroup = this.Graph.GetLeafGroup(gridPosition, false);

        if (leafGroup != null)
        {
            foreach (ShipModuleCollection.Node node in leafGroup)
            {
                if (node.Module != null && !node.Module.IsCabin)
                {
                    node.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostValid;
                    this.markedModules.Add(node.Module);
                }
            }
        }
    }

    public void ShowGroupCloneEffect(Point screenPosition)
    {
        if (this.activeModules != null)
        {
            return;
        }

        Point gridPosition = Grid.GetGridPosition(screenPosition);
        this.RestoreMarkedModules();
        var leafGroup = this.Graph.GetLeafGroup(gridPosition, false);

        if (leafGroup != null)
        {
            foreach (ShipModuleCollection.Node node in leafGroup)
            {
                if (node.Module != null && !node.Module.IsCabin)
                {
                    node.Module.RenderStatus = ShipModuleSB.Status.OnlyShowGhostValid;
                    this.markedModules.Add(node.Module);
                }
            }
        }
        else
        {
            // With no leaf group, the highlight falls back to the single module, matching
            // CloneGroup's fallback to Clone.
            this.ShowSingleCloneEffect(screenPosition);
        }
    }

    public void SetTargetModule(Point gridPosition, ShipModuleBlueprint targetModuleBlueprint)
    {
        if (targetModuleBlueprint == null)
        {
            throw new ArgumentNullException("targetModuleBlueprint");
        }

        if (!ShipBuilderGrid.IsValidPosition(gridPosition))
        {
            throw new Exception("Invalid position for target module");
        }

        // Only one target exists at a time, and the ghosts of the previous one are cleared.
        this.RemoveTarget();

        this.targetModulePosition = gridPosition;
        // The target is itself a tutorial ghost placed at this position. CheckShipTarget compares
        // snapped modules against it.
        this.targetModule = this.AddToTutorialGhostList(gridPosition, targetModuleBlueprint);
    }

    public void RemoveTarget()
    {
        // Remove ghost modules
        RemoveTutorialGhosts();

        // Remove target module
        if (this.targetModule != null)
        {
            this.targetModule.DestroySelf();
            this.targetModule = null;
        }

        // Remove target ship
        this.targetShip = null;
    }

    [Obsolete("This method should not be used. It may not work correctly with other stuff in the class. It is kept for reference purposes.")]
    public void SetTargetBlueprint(ShipBlueprint targetShipBlueprint)
    {
        if (targetShipBlueprint == null)
        {
            throw new ArgumentNullException("targetShipBlueprint");
        }

        this.RemoveTarget();

        this.targetShip = targetShipBlueprint;
        foreach (ShipBlueprint.ModuleBlueprint module in this.targetShip)
        {
            if (module.Blueprint.GetShipPartType() == ShipPart.Module)
            {
                Point p = Grid.CabinPosition + module.Offset;
                this.AddToTutorialGhostList(p, module.Blueprint);
            }
        }
    }

    private ShipModuleSB AddToTutorialGhostList(Point gridPosition, ShipModuleBlueprint moduleBlueprint)
    {
        if (!ShipBuilderGrid.IsValidPosition(gridPosition))
        {
            throw new ArgumentOutOfRangeException("gridPosition", "Invalid grid position.");
        }

        if (moduleBlueprint == null)
        {
            throw new ArgumentNullException("moduleBlueprint");
        }

        ShipModuleSB module = moduleBlueprint.CreateShipBuilderModule(this.GeneratedObjectsFolder.transform);
        module.RenderStatus = ShipModuleSB.Status.TutorialGhost;
        Vector3 local = ShipBuilderGrid.GetLocalPositionFromGrid(gridPosition);
        // The z shift keeps the ghost apart from real modules at z = 0.
        local.z += this.TutorialGhostOffset;
        module.SetPosition(local, local);
        this.tutorialGhostModules.Add(module);

        return module;
    }

    private void RemoveTutorialGhosts()
    {
        foreach (var module in this.tutorialGhostModules)
        {
            module.DestroySelf();
        }

        this.tutorialGhostModules.Clear();
    }

    #endregion Public Methods

    #region Private Fields

    /// <summary>
    /// The grid that represents the ship.
    /// </summary>
    public ShipBuilderGrid Grid;

    /// <summary>
    /// The grid graph that represents the ship.
    /// </summary>
    public ShipBuilderGridGraph Graph;

    /// <summary>
    /// Whether or not the mouse cursor should be hidden.
    /// </summary>
    internal bool HideMouseCursor;

    /// <summary>
    /// True if the ghost module should be rendered, false otherwise.
    /// </summary>
    internal bool ShowGhostModule;

    /// <summary>
    /// True if the real module module should be rendered, false otherwise.
    /// </summary>
    internal bool ShowRealModule;

    /// <summary>
    /// True if snapping should be disabled.
    /// </summary>
    public bool DisableSnapping;

    /// <summary>
    /// True if autorotate during movement should be disabled.
    /// </summary>
    public bool DisableAutoRotate;

    /// <summary>
    /// True if the open slot effect should be disabled.
    /// </summary>
    public bool DisableOpenSlotEffect;

    /// <summary>
    /// The sound that is played when a module snaps to the grid.
    /// </summary>
    public AudioClip AttachSound;

    /// <summary>
    /// The sound that is played when a module replaces another on the grid.
    /// </summary>
    public AudioClip ReplaceSound;

    /// <summary>
    /// The sound that is played when a module is deleted from the grid.
    /// </summary>
    public AudioClip DeleteSound;

    /// <summary>
    /// The sound that is played when a module is detached from the grid.
    /// </summary>
    public AudioClip DetachSound;

    /// <summary>
    /// The sound that is played when a module is rotated.
    /// </summary>
    public AudioClip RotateSound;

    /// <summary>
    /// The sound that is played when a module, or group, is cloned.
    /// </summary>
    public AudioClip CloneSound;

    /// <summary>
    /// The effect that is being played when a module snaps to the grid.
    /// </summary>
    public GameObject AttachEffect;

    /// <summary>
    /// The effect that is being played when a module is deleted from the grid.
    /// </summary>
    public GameObject DeleteEffect;

    /// <summary>
    /// The effect that indicates a free slot to a module.
    /// </summary>
    public GameObject SnapSlotGlowEffect;

    /// <summary>
    /// The z offset from the root module of the glow.
    /// Modules are placed at z = 0 and all glow effects have the same z offset.
    /// </summary>
    public float SnapGlowZOffset;

    /// <summary>
    /// The sound that is played when a ship builder undo action is successfully performed
    /// </summary>
    public AudioClip UndoSound;

    /// <summary>
    /// The sound that is played when a ship builder redo action is successfully performed
    /// </summary>
    public AudioClip RedoSound;

    [HideInInspector]
    public GameObject GeneratedObjectsFolder;

    /// <summary>
    /// The glow effects currently shown on open slots.
    /// </summary>
    private List<GameObject> glowEffects;

    /// <summary>
    /// The style ShipModuleSB we have marked for change.
    /// </summary>
    private List<ShipModuleSB> markedModules;

    /// <summary>
    /// The current active modules for the operation.
    /// The active modules and the controller objects are null when no module is active.
    /// </summary>
    private ShipModuleCollection activeModules;

    private ReplaceController replaceController;

    private PlaceController placeController;

    /// <summary>
    /// Represents the state of the shipBuilder (the grid should always be in this state).
    /// </summary>
    private ShipBuilderHistory history;

    /// <summary>
    /// The starting blueprint. Used when shipBuilder is reset.
    /// </summary>
    private ShipBlueprint startingShip;

    /// <summary>
    /// The ship blueprint to match for the target blueprint event.
    /// </summary>
    private ShipBlueprint targetShip;

    /// <summary>
    /// The position of the target module.
    /// </summary>
    private Point targetModulePosition;

    /// <summary>
    /// The ship module to match for the target module event.
    /// </summary>
    private ShipModuleSB targetModule;

    /// <summary>
    /// Represents icons showing the blueprint that should be.
    /// </summary>
    private List<ShipModuleSB> tutorialGhostModules;

    /// <summary>
    /// The last position that a module was snapped.
    /// </summary>
    private Point lastModulePosition;

    #region Sound

    private AudioSource attachAudioSource;
    private AudioSource replaceAudioSource;
    private AudioSource deleteAudioSource;
    private AudioSource undoAudioSource;
    private AudioSource redoAudioSource;
    private AudioSource detachAudioSource;
    private AudioSource rotateAudioSource;
    private AudioSource cloneAudioSource;

    #endregion Sound

    /// <summary>
    /// Keeps track of the grid position the modules was at during last move operation.
    /// Makes is possible to skip movement updates.
    /// </summary>
    private Point lastMoveGridPosition;

    #region Wait states

    /// <summary>
    /// True if we are waiting for response on replace.
    /// </summary>
    private bool waitForReplaceResponse;

    /// <summary>
    /// True if we are waiting for response on place.
    /// </summary>
    private bool waitForPlaceResponse;

    /// <summary>
    /// True if we are waiting for a response on keyBindings.
    /// </summary>
    private bool waitForKeyBindingResponse;

    #endregion Wait states

    #endregion Private Fields

    #region Public Methods (Event managers)

    #region Fire events

    /// <summary>
    /// Fires an single module event.
    /// </summary>
    private void FireModuleEvent(CallbackModule e, ShipModuleSB module)
    {
        if (e != null)
        {
            // Events without subscribers are skipped.
            e(module);
        }
    }

    /// <summary>
    /// Fires a single module event with a position.
    /// </summary>
    private void FireModuleEvent(CallbackModulePosition e, ShipModuleSB module, Point gridPosition)
    {
        if (e != null)
        {
            e(module, gridPosition);
        }
    }

    /// <summary>
    /// Fires a single module event indicating that a key
    /// </summary>
    /// <param name="module">The module that need keyBinding.</param>
    private void FireModuleRequireKeyBindingEvent(ShipModuleSB module)
    {
        // The wait flag is set even with no subscriber. Every guarded operation then throws until
        // ModuleSettingsChanged is called.
        this.waitForKeyBindingResponse = true;
        if (OnModuleRequireKeyBinding != null)
        {
            OnModuleRequireKeyBinding(module);
        }
    }

    /// <summary>
    /// Like the key binding request, the flag is set even when nobody listens. Only ApplyReplace or
    /// DiscardReplace clears it.
    /// </summary>
    private void FireConfirmReplaceEvent()
    {
        // Set the state
        this.waitForReplaceResponse = true;

        // Notify event
        if (this.OnConfirmReplace != null)
        {
            this.OnConfirmReplace();
        }
    }

    private void FireConfirmPlaceEvent()
    {
        // Set the state
        this.waitForPlaceResponse = true;

        // Notify event
        if (this.OnConfirmPlace != null)
        {
            this.OnConfirmPlace();
        }
    }

    private void FireApplyEvent()
    {
        if (this.OnApply != null)
        {
            this.OnApply();
        }
    }

    private void FireDiscardEvent()
    {
        if (this.OnDiscard != null)
        {
            this.OnDiscard();
        }
    }

    #endregion Fire events

    private void ThrowIfWaitingForResponse()
    {
        // Each wait state is cleared only by its own answer methods.
        if (waitForReplaceResponse)
        {
            throw new Exception("Can only call the ApplyReplace or DiscardReplace methods when the OnConfirmReplace event have been raised.");
        }

        if (waitForPlaceResponse)
        {
            throw new Exception("Can only call the ApplyPlace or DiscardPlace methods when the OnConfirmPlace event have been raised.");
        }

        if (waitForKeyBindingResponse)
        {
            throw new Exception("Can only call the ModuleSettingsChanged method when the OnModuleRequireKeyBinding event have been raised.");
        }
    }

    #endregion Public Methods (Event managers)

    #region Private Methods (Initialization)

    /// <summary>
    /// Populates the grid with modules from the blueprint.
    /// </summary>
    /// <param name="shipBlueprint">The blueprint that should be populated.</param>
    private void PopulateGrid(ShipBlueprint shipBlueprint)
    {
        this.RestoreMarkedModules();

        // The tracker is reset to the blueprint before modules are created, so its counts match
        // the new grid.
        this.Grid.Clear();
        this.ModuleTracker.Reset(shipBlueprint);

        foreach (ShipBlueprint.ModuleBlueprint module in shipBlueprint)
        {
            if (module.Blueprint.GetShipPartType() == ShipPart.Cabin)
            {
                this.Grid.AddCabin(module.Blueprint.CreateShipBuilderCabin(GeneratedObjectsFolder.transform));
            }
            else
            {
                // Non-cabin offsets are relative to the cabin, the inverse of
                // CreateBlueprintFromGrid.
                var pos = this.Grid.CabinPosition + module.Offset;
                ShipModuleSB shipModule = module.Blueprint.CreateShipBuilderModule(GeneratedObjectsFolder.transform);

                this.Grid.UnsafeSnapModule(pos, shipModule, true);
            }
        }
    }

    /// <summary>
    /// Save the current blueprint to history.
    /// </summary>
    private void SaveGridToHistory()
    {
        // Don't save key bindings.
        if (this.waitForKeyBindingResponse)
        {
            // No history entry is saved while a key binding is pending. ModuleSettingsChanged
            // saves it once the binding attempt is done.
            return;
        }

        ShipBlueprint newBlueprint = this.CreateBlueprintFromGrid();

        // No entry is added when the grid matches the current blueprint, so operations that
        // changed nothing are not undoable steps.
        if (!EqualityComparer<ShipBlueprint>.Default.Equals(newBlueprint, this.history.CurrentBlueprint))
        {
            this.history.Do(newBlueprint);
        }
    }

    /// <summary>
    /// Creates an attachment effect.
    /// </summary>
    private void CreateAttachEffect(Vector3 position)
    {
        GameObject clone = Instantiate(this.AttachEffect, position, Quaternion.identity) as GameObject;

        // Effect objects remove themselves after 3 seconds.
        Destroy(clone, 3);
    }

    /// <summary>
    /// Creates a destroy effect.
    /// </summary>
    private void CreateDeleteEffect(Vector3 position)
    {
        GameObject clone = Instantiate(this.DeleteEffect, position, Quaternion.identity) as GameObject;

        Destroy(clone, 3);
    }

    /// <summary>
    /// Checks whether or not a ship target is set.
    /// </summary>
    private void CheckShipTarget()
    {
        if (this.OnBlueprintMatched != null &&
            this.targetShip != null &&
            ShipBlueprint.IsSameShip(this.history.CurrentBlueprint, this.targetShip))
        {
            OnBlueprintMatched();
        }

        if (this.targetModule != null)
        {
            bool correctModule = false;
            // Only the last placement position is checked, so a match elsewhere on the grid does
            // not count.
            if (this.lastModulePosition == this.targetModulePosition)
            {
                ShipModuleSB current = this.Grid.cells[this.lastModulePosition.x, this.lastModulePosition.y].Module;

                if (current != null && this.ModuleEquals(this.targetModule, current))
                {
                    correctModule = true;
                }
            }

            // Only call it, if we have inserted the target module
            if (correctModule)
            {
                // Check if the module needs a key binding
                ShipModuleSB current = this.Grid.cells[this.lastModulePosition.x, this.lastModulePosition.y].Module;
                // With a target set, this is where key bindings are requested, since the apply
                // paths skip the request when a target exists.
                if (current.RequireKeyBinding &&
                    !current.KeyBinding.HaveBinding)
                {
                    this.FireModuleRequireKeyBindingEvent(current);
                }
            }

            // We notify wrong only if we never have added the next module
            if (correctModule && this.OnModuleMatched != null)
            {
                // OnModuleNotMatched fires after every placement that did not put the target at
                // its position, including deferred ones.
                this.OnModuleMatched();
            }
            else if (!correctModule && this.OnModuleNotMatched != null)
            {
                this.OnModuleNotMatched();
            }
        }
    }

    private bool ModuleEquals(ShipModuleSB module0, ShipModuleSB module1)
    {
        // The candidate must have the same blueprint and every snap direction of the target. Extra
        // directions on the candidate are allowed.
        if (module1.Blueprint.ModuleEquals(module0.Blueprint))
        {
            foreach (var direction in module0.SnapDirections)
            {
                bool hasSnap = false;

                foreach (var current in module1.SnapDirections)
                {
                    if (direction == current)
                    {
                        hasSnap = true;
                        break;
                    }
                }

                if (!hasSnap)
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }
    #endregion Private Methods (Initialization)

    #region Private Methods (Helper methods)

    /// <summary>
    /// Shows icon for all grid slot that are free.
    /// </summary>
    public void ShowOpenSnapPoints()
    {
        // Old glows are always destroyed first, so calling this repeatedly never stacks effects.
        HideOpenSnapPoints();
        if (!this.DisableOpenSlotEffect)
        {
            List<SnapPoint> results = this.GetOpenSnapPointsWorldPosition();

            foreach (var snapPoint in results)
            {
                GameObject currentEffect = Instantiate(this.SnapSlotGlowEffect, snapPoint.Position, snapPoint.Rotation) as GameObject;
                currentEffect.transform.parent = this.GeneratedObjectsFolder.transform;
                this.glowEffects.Add(currentEffect);
            }
        }
    }

    /// <summary>
    /// Hides all indications of empty slots.
    /// </summary>
    public void HideOpenSnapPoints()
    {
        foreach (var glowEffect in this.glowEffects)
        {
            Destroy(glowEffect);
        }

        this.glowEffects.Clear();
    }

    /// <summary>
    /// Get the position of all open snap points.
    /// </summary>
    private List<SnapPoint> GetOpenSnapPointsWorldPosition()
    {
        var results = new List<SnapPoint>();

        if (this.targetModule != null)
        {
            foreach (var direction in this.targetModule.SnapDirections)
            {
                // With a target, only the slots of the neighboring cells that face back toward the
                // target are shown.
                Point p = this.targetModulePosition + Point.GetOffset(direction);
                // The neighbor's slot that faces the target points in the opposite direction.
                SnapDirection current = CellSnapPoint.Flip(direction);

                var openPoints = this.Grid.cells[p.x, p.y].GetOpenSnapPoints();

                foreach (var openPoint in openPoints)
                {
                    if (openPoint == current)
                    {
                        this.SetOpenSnapPosition(openPoint, p.x, p.y, results);
                    }
                }
            }
        }
        else
        {
            for (int y = 0; y < 21; y++)
            {
                for (int x = 0; x < 21; x++)
                {
                    if (this.Grid.cells[x, y].Module != null)
                    {
                        var openPoints = this.Grid.cells[x, y].GetOpenSnapPoints();

                        foreach (var current in openPoints)
                        {
                            this.SetOpenSnapPosition(current, x, y, results);
                        }
                    }
                }
            }
        }

        return results;
    }

    /// <summary>
    /// Set the open snap position of the specified index in the collection.
    /// </summary>
    /// <param name="direction">The direction of the snap.</param>
    /// <param name="points">The collection of snap points.</param>
    private void SetOpenSnapPosition(SnapDirection direction, int x, int y, List<SnapPoint> points)
    {
        Point offset = Point.GetOffset(direction);
        Vector3 worldPosition = this.Grid.GetWorldPosition(new Point(x, y));

        // The glow is shifted by the raw direction offset in world units, not scaled to cell size.
        worldPosition.x += offset.x;
        worldPosition.y += offset.y;
        worldPosition.z += this.SnapGlowZOffset;

        points.Add(new SnapPoint(worldPosition, this.GetRotation(direction)));
    }

    /// <summary>
    /// Get the rotation for the specified direction.
    /// </summary>
    /// <param name="direction">The direction, the open slot icon are placed at.</param>
    private Quaternion GetRotation(SnapDirection direction)
    {
        // Each direction step turns the icon 45 degrees. Direction 2 gives 0 degrees, direction 4
        // gives 90 and direction 0 gives -90.
        return Quaternion.Euler(0f, 0, 45 * ((int)direction - 2));
    }

    /// <summary>
    /// Restore all modules in the marked modules list back to Snapped.
    /// </summary>
    private void RestoreMarkedModules()
    {
        // Restore marked modules
        foreach (var module in this.markedModules)
        {
            module.RenderStatus = ShipModuleSB.Status.Snapped;
        }

        this.markedModules.Clear();
    }

    /// <summary>
    /// Moves the currently active modules to the specified position.
    /// </summary>
    /// <param name="gridPosition">The grid position.</param>
    private void MoveModules(Point gridPosition, Point screenPosition)
    {
        Vector3 candidatePosition = ShipBuilderGrid.GetLocalPositionFromGrid(gridPosition);
        Vector3 screenCandidate = this.Grid.GetLocalPositionFromScreen(screenPosition);

        foreach (ShipModuleCollection.Node node in this.activeModules)
        {
            Vector3 currentOffset = ShipBuilderGrid.GetWorldOffset(node.Offset);
            // Each module gets a position that follows the cursor and a grid-aligned position,
            // both shifted by its own offset from the root.
            node.Module.SetPosition(screenCandidate + currentOffset, candidatePosition + currentOffset);
        }
    }

    /// <summary>
    /// Destroys the game objects that are not snapped.
    /// </summary>
    /// <param name="showEffects">True if effects should be shown.</param>
    private void RemoveNonSnappedModules(bool showEffects)
    {
        foreach (ShipModuleCollection.Node node in this.activeModules)
        {
            // Snapped modules stay on the grid. Everything else is reported as discarded and
            // destroyed.
            if (node.Module.RenderStatus != ShipModuleSB.Status.Snapped)
            {
                this.FireModuleEvent(this.OnModuleDiscarded, node.Module);
                if (showEffects)
                {
                    this.CreateDeleteEffect(node.Module.transform.position);
                }

                node.Module.DestroySelf();
            }
        }

        // The selection always ends here, whether or not any module was destroyed.
        this.activeModules = null;
    }

    /// <summary>
    /// Clone the active modules and place them onto the grid at the positions.
    /// </summary>
    /// <param name="screenPosition">The mouse position.</param>
    private void CloneActiveModules(Point screenPosition)
    {
        Point gridPosition = this.Grid.GetGridPosition(screenPosition);
        foreach (ShipModuleCollection.Node node in this.activeModules)
        {
            ShipModuleSB cloneModule = ShipModuleSB.Clone(node.Module);
            // The copy fills the cell the original came from. The original stays held.
            this.Grid.SnapModule(gridPosition + node.Offset, cloneModule, true);

            // Each copy uses up one available count, and the changes are committed together below.
            this.ModuleTracker.ChangeExpectedAvailable(cloneModule, -1);
        }

        this.ModuleTracker.ApplyChanges();
    }
    #endregion Private Methods (Helper methods)

    #region MonoBehaviour methods

    private void Awake()
    {
        // The controllers and lists are created before any public method can run.
        this.replaceController = new ReplaceController(this);
        this.placeController = new PlaceController(this);
        this.markedModules = new List<ShipModuleSB>();
        this.tutorialGhostModules = new List<ShipModuleSB>();
        this.glowEffects = new List<GameObject>();

        this.GeneratedObjectsFolder = new GameObject("GeneratedObjects");
        this.GeneratedObjectsFolder.transform.parent = this.transform;
        this.GeneratedObjectsFolder.transform.localPosition = Vector3.zero;

        InitializeSound();
   }

    private void InitializeSound()
    {
        // A rolloff of zero keeps the distance from the listener from lowering the volume.
        const float rolloffFactor = 0;

        attachAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        attachAudioSource.clip = this.AttachSound;
        attachAudioSource.playOnAwake = false;
        attachAudioSource.rolloffFactor = rolloffFactor;

        replaceAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        replaceAudioSource.clip = this.ReplaceSound;
        replaceAudioSource.playOnAwake = false;
        replaceAudioSource.rolloffFactor = rolloffFactor;

        deleteAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        deleteAudioSource.clip = this.DeleteSound;
        deleteAudioSource.playOnAwake = false;
        deleteAudioSource.rolloffFactor = rolloffFactor;

        undoAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        undoAudioSource.clip = this.UndoSound;
        undoAudioSource.playOnAwake = false;
        undoAudioSource.rolloffFactor = rolloffFactor;

        redoAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        redoAudioSource.clip = this.RedoSound;
        redoAudioSource.playOnAwake = false;
        redoAudioSource.rolloffFactor = rolloffFactor;

        detachAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        detachAudioSource.clip = this.DetachSound;
        detachAudioSource.playOnAwake = false;
        detachAudioSource.rolloffFactor = rolloffFactor;

        rotateAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        rotateAudioSource.clip = this.RotateSound;
        rotateAudioSource.playOnAwake = false;
        rotateAudioSource.rolloffFactor = rolloffFactor;

        cloneAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        cloneAudioSource.clip = this.CloneSound;
        cloneAudioSource.playOnAwake = false;
        cloneAudioSource.rolloffFactor = rolloffFactor;
    }

    private void Update()
    {
        // Volume is read every frame, so a change to Sound.SoundVolume applies immediately.
        attachAudioSource.volume = Sound.SoundVolume;
        replaceAudioSource.volume = Sound.SoundVolume;
        deleteAudioSource.volume = Sound.SoundVolume;
        undoAudioSource.volume = Sound.SoundVolume;
        redoAudioSource.volume = Sound.SoundVolume;
        detachAudioSource.volume = Sound.SoundVolume;
        rotateAudioSource.volume = Sound.SoundVolume;
        cloneAudioSource.volume = Sound.SoundVolume;
    }
    #endregion MonoBehaviour methods
}
