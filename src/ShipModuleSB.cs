/*
 * Drives one module's appearance in the ship builder: a real model, taken from the child Model or
 * Model45 depending on whether the rotation is diagonal, plus a ghost copy of it drawn with
 * GhostMaterial. RenderStatus decides which of the two is visible and the ghost's color, and the
 * Rotation setter turns the model, ghost, snap directions, extra connection slots and blueprint
 * together. The ghost and active model are made by ChangeApperence, reached through the Rotation
 * setter or Clone, and the status and visibility members rely on them being there.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// A component that acts as an in-scene representation of a ShipModuleBlueprint.
/// 
/// It contains data about its appearance in the ShipBuilder state
/// </summary>
public class ShipModuleSB : MonoBehaviour {
    /// <summary>
    /// Directions this module snaps in; Awake checks them, and SetRotation shifts them in place
    /// when the module turns.
    /// </summary>
    public SnapDirection[] SnapDirections;
    public SlotPosition[] ExtraConnectionsSlots;
    public bool RequireKeyBinding;
    public Material GhostMaterial;
    
    public PartTooltip_LanguageSwitcher TooltipLS;
    /// <summary>
    /// Resolved once from TooltipLS in Awake, for the language active at that moment.
    /// </summary>
    private PartTooltip tooltip;
    
    public int GUISortOrder;
    
    public enum Status {
        Moving,
        InvalidPosition,
        CanSnap,
        CantSnap,
        
        OnlyShowGhostValid,
        OnlyShowGhostInvalid,
        Snapped,
        
        Hide,
        CantAfford,
        
        TutorialGhost
    }
    
    /// <summary>
    /// The cell to which this module is attached to
    /// </summary>
    public GridCell AttachedCell;
    /// <summary>
    /// The ShipModuleBlueprint on which this GameObject is based on
    /// </summary>
    public ShipModuleBlueprint Blueprint;
    /// <summary>
    /// Specifies if this module is a cabin; Readonly
    /// </summary>
    [HideInInspector]
    public ShipCabin Cabin;
    
    /// <summary>
    /// Children named Model and Model45, found in Awake; activeModel points at whichever of them
    /// the current rotation uses.
    /// </summary>
    private GameObject verticalModel;
    private GameObject diagonalModel;
    private GameObject activeModel;
    
    /// <summary>
    /// Lives under the module's parent rather than under the module, so it is moved, parented and
    /// destroyed separately.
    /// </summary>
    private GameObject ghost;
    /// <summary>
    /// Renderer materials of the ghost, kept so SetGhostColor can recolor them and DestroyGhost can
    /// destroy them.
    /// </summary>
    private List<Material> ghostMaterials;
    
    private Rotation45 rotation;
    
    private Status status;
    
    private bool showGhostModule = true;
    private bool showRealModule = true;
    
    /// <summary>
    /// Setting false hides the ghost at once; setting true shows nothing until the next
    /// RenderStatus assignment.
    /// </summary>
    internal bool ShowGhostModule {
        get { return this.showGhostModule; }
        set {
            this.showGhostModule = value;
            if (showGhostModule == false) {
                this.ghost.SetActiveRecursively (false);
            }
        }
    }
    /// <summary>
    /// Setting false hides the real model at once; SetStatus still shows it while the status is
    /// Snapped.
    /// </summary>
    internal bool ShowRealModule {
        get { return this.showRealModule; }
        set {
            this.showRealModule = value;
            if(showRealModule == false) {
                this.activeModel.SetActiveRecursively (false);
            }
        }
    }
    
    public string TooltipText {
        get { return this.tooltip.Tooltip; }
    }
    
    public int TooltipWidth {
        get { return this.tooltip.Width; }
    }
    
    public int TooltipHeight {
        get { return this.tooltip.Height; }
    }
    
    /// <summary>
    /// Rotation of this module in 45° steps
    /// 
    /// Default: Rotation45._0
    /// </summary>
    public Rotation45 Rotation {
        get { return this.rotation; }
        // The value is clamped by ShipModuleBlueprint.Clamp before SetRotation compares it with
        // the current rotation.
        set { this.SetRotation (ShipModuleBlueprint.Clamp (value)); }
    }
    
    /// <summary>
    /// Specifies if this module is a cabin part; Readonly
    /// </summary>
    public bool IsCabin {
        get { return this.Cabin != null; }
    }
    
    /// <summary>
    /// Represents the KeyBinding and the position in the GUI; Direct access to Blueprint.KeyBinding
    /// </summary>
    public KeyBinding KeyBinding {
        get { return this.Blueprint.KeyBinding; }
        set { this.Blueprint.KeyBinding = value; }
    }
    
    public Status RenderStatus {
        get { return this.status; }
        set { this.SetStatus (value); }
    }
    
    
    /// <summary>
    /// The ghost position is applied as a local position, 4 units lower on z than given.
    /// </summary>
    public void SetPosition (Vector3 moduleLocalPosition, Vector3 ghostWorldPosition) {
        this.transform.localPosition = moduleLocalPosition;
        this.ghost.transform.localPosition = ghostWorldPosition - new Vector3(0,0,4);
    }
    
    /// <summary>
    /// Linear search over SnapDirections, which already reflect the current rotation.
    /// </summary>
    public bool RequiresDirection (SnapDirection direction) {
        foreach (SnapDirection snapDir in this.SnapDirections) {
            if (snapDir == direction) {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Cabin parts are refused. Since Awake sets rotation to _0, the status and rotation are copied
    /// from the source afterwards, and the clone gets its own Blueprint from Blueprint.Clone and
    /// its own ghost from ChangeApperence.
    /// </summary>
    public static ShipModuleSB Clone (ShipModuleSB source) {
        if (source.IsCabin) {
            throw new Exception ("Can't clone a cabin part");
        }
        
        ShipModuleSB clone = UnityEngine.Object.Instantiate (source) as ShipModuleSB;
        clone.SetParent (source.transform.parent);
        
        clone.transform.localPosition = source.transform.localPosition;
        clone.transform.localRotation = source.transform.localRotation;
        clone.transform.localScale = source.transform.localScale;
        clone.Blueprint = source.Blueprint.Clone ();
        
        clone.status = source.status;
        clone.rotation = source.Rotation;
        
        // A set Rotation45._45 bit marks a diagonal rotation, which uses the Model45 child.
        bool diagonal = (clone.rotation & Rotation45._45) == Rotation45._45;
        clone.ChangeApperence (diagonal);
        
        return clone;
    }
    
    
    /// <summary>
    /// Only finds the models and hides the diagonal one; no ghost exists until the Rotation setter
    /// or Clone runs ChangeApperence.
    /// </summary>
    void Awake () {
        if (this.TooltipLS != null) {
            this.tooltip = this.TooltipLS;
        }
        
        this.CheckUnityVariables ();
        
        Transform modelTrans = this.transform.FindChild ("Model");
        Transform model45Trans = this.transform.FindChild ("Model45");
        
        if (modelTrans != null) {
            this.verticalModel = modelTrans.gameObject;
        }
        
        if (model45Trans != null) {
            this.diagonalModel = model45Trans.gameObject;
        }
        
        this.rotation = Rotation45._0;
        if (this.diagonalModel != null) {
            this.diagonalModel.SetActiveRecursively (false);
        }
    }
    
    void Start () {
        
    }
    
    /// <summary>
    /// The ghost is destroyed on its own because it is not a child of this object.
    /// </summary>
    public void DestroySelf () {
        UnityEngine.Object.Destroy (this.gameObject);
        this.DestroyGhost ();
    }
    
    public void DestroyGhost () {
        if (this.ghost != null) {
            UnityEngine.Object.Destroy (this.ghost);
            foreach (Material ghostMaterial in this.ghostMaterials) {
                UnityEngine.Object.Destroy (ghostMaterial);
            }
        }
    }
    
    /// <summary>
    /// Keeps the ghost a sibling of the module under the same parent.
    /// </summary>
    public void SetParent (Transform parent) {
        this.transform.parent = parent;
        
        if (this.ghost != null) {
            this.ghost.transform.parent = parent;
        }
    }
    
    /// <summary>
    /// A missing array is accepted. More entries than CellSnapPoint.MaxSnapDirections throw, while
    /// repeats only warn, once per equal pair, so three equal entries log three warnings.
    /// </summary>
    private void CheckUnityVariables () {
        if (this.SnapDirections == null) {
            return;
        }
        
        if (this.SnapDirections.Length > CellSnapPoint.MaxSnapDirections) {
            throw new Exception ("Can't have more than " + CellSnapPoint.MaxSnapDirections + " snap directions.");
        }
        
        for (int i = 0; i < this.SnapDirections.Length; i++) {
            for (int j = i + 1; j < this.SnapDirections.Length; j++) {
                if (this.SnapDirections [i] == this.SnapDirections [j]) {
                    Debug.LogWarning ("The same snap direction (" + this.SnapDirections [i] + ") was found more than once in a module.");
                }
            }
        }
    }
    
    /// <summary>
    /// Every snap direction and extra slot is shifted by the difference from the old rotation:
    /// going from 0 to 2, a direction stored as 1 becomes Clamp(3). The rotation field is written
    /// last because the difference needs the old value, and the blueprint is kept equal to it.
    /// </summary>
    private void SetRotation (Rotation45 newRotation) {
        bool diagonal = (newRotation & Rotation45._45) == Rotation45._45;
        this.ChangeApperence (diagonal);
        
        int rotationDifference = (int)newRotation - (int)this.rotation;

        for (int i = 0; i < this.SnapDirections.Length; i++) {
            this.SnapDirections [i] = CellSnapPoint.Clamp ((SnapDirection)((int)this.SnapDirections [i] + rotationDifference));
        }
        for (int i = 0; i < this.ExtraConnectionsSlots.Length; i++) {
            this.ExtraConnectionsSlots [i] = CellConnectionSlot.Clamp ((SlotPosition)((int)this.ExtraConnectionsSlots [i] + rotationDifference));
        }
        
        this.transform.rotation = ShipModuleBlueprint.GetVisualRotation (newRotation);
        // ChangeApperence built the ghost with the old transform rotation, so the ghost is turned
        // again to match.
        this.ghost.transform.rotation = this.transform.rotation;
        this.rotation = newRotation;
        this.Blueprint.Rotation = this.rotation;
    }
    
    /// <summary>
    /// Rebuilds the ghost from scratch. It keeps the old ghost's local position (or the module's
    /// when there is no ghost yet), destroys the old ghost and its materials, hides the unused
    /// model and shows the chosen one, then copies that model, gives the copy GhostMaterial and
    /// leaves it inactive under the module's parent.
    /// </summary>
    private void ChangeApperence (bool diagonal) {
        Vector3 position;
        
        if (this.ghost != null) {
            position = this.ghost.transform.localPosition;
            this.DestroyGhost ();
        }
        else {
            position = this.transform.localPosition;
        }
        
        if (diagonal) {
            this.activeModel = this.diagonalModel;
            if (this.verticalModel != null) {
                this.verticalModel.SetActiveRecursively (false);
            }
        }
        else {
            this.activeModel = this.verticalModel;
            if (this.diagonalModel != null) {
                this.diagonalModel.SetActiveRecursively (false);
            }
        }
        this.activeModel.SetActiveRecursively (true);
        
        this.ghost = UnityEngine.Object.Instantiate (this.activeModel) as GameObject;
        this.ghost.name = "Ghost" + this.name;
        this.ghostMaterials = new List<Material> ();
        foreach (Component c in this.ghost.GetComponentsInChildren (typeof(Renderer))) {
            Renderer ghostRenderer = (Renderer)c;
            ghostRenderer.material = this.GhostMaterial;
            
            this.ghostMaterials.Add (ghostRenderer.material);
        }
        this.ghost.transform.parent = this.transform.parent;
        this.ghost.transform.localPosition = position;
        this.ghost.transform.rotation = this.transform.rotation;
        this.ghost.SetActiveRecursively (false);
    }
    
    /// <summary>
    /// Each status sets the ghost color and which of ghost and model is active. Every color keeps
    /// GhostMaterial's alpha: Moving uses grey, the valid states green, the invalid ones red, and
    /// CantAfford yellow. OnlyShowGhost, CantAfford and TutorialGhost hide the real model. Any
    /// other value throws.
    /// </summary>
    private void SetStatus (Status newStatus) {
        this.status = newStatus;
        
        float a = this.GhostMaterial.color.a;
        
        switch (this.status) {
            case Status.Moving: {
                Color normalColor = new Color (0.5f, 0.5f, 0.5f, a);
                this.SetGhostColor (normalColor);
                this.ghost.SetActiveRecursively (true);
                this.activeModel.SetActiveRecursively (true);
                break;
            }
            
            case Status.InvalidPosition: {
                this.ghost.SetActiveRecursively (false);
                this.activeModel.SetActiveRecursively (true);
                break;
            }
            
            case Status.CanSnap: {
                Color goodColor = new Color (0, 1, 0, a);
                this.SetGhostColor (goodColor);
                this.ghost.SetActiveRecursively (true);
                this.activeModel.SetActiveRecursively (true);
                break;
            }
            
            case Status.CantSnap: {
                Color badColor = new Color (1, 0, 0, a);
                this.SetGhostColor (badColor);
                this.ghost.SetActiveRecursively (true);
                this.activeModel.SetActiveRecursively (true);
                break;
            }
            
            case Status.Snapped: {
                this.ghost.SetActiveRecursively (false);
                this.activeModel.SetActiveRecursively (true);
                break;
            }
            
            case Status.OnlyShowGhostValid: {
                Color goodColor = new Color (0, 1, 0, a);
                this.SetGhostColor (goodColor);
                this.ghost.SetActiveRecursively (true);
                this.activeModel.SetActiveRecursively (false);
                break;
            }
            
            case Status.OnlyShowGhostInvalid: {
                Color badColor = new Color (1, 0, 0, a);
                this.SetGhostColor (badColor);
                this.ghost.SetActiveRecursively (true);
                this.activeModel.SetActiveRecursively (false);
                break;
            }
            
            case Status.Hide: {
                this.ghost.SetActiveRecursively (false);
                this.activeModel.SetActiveRecursively (false);
                break;
            }
            
            case Status.CantAfford: {
                Color badColor = new Color (1, 1, 0, a);
                this.SetGhostColor (badColor);
                this.ghost.SetActiveRecursively (true);
                this.activeModel.SetActiveRecursively (false);
                break;
            }
            
            case Status.TutorialGhost: {
                Color goodColor = new Color (0, 1, 0, a);
                this.SetGhostColor (goodColor);
                this.ghost.SetActiveRecursively (true);
                this.activeModel.SetActiveRecursively (false);
                break;
            }
            
            default: {
                throw new Exception ("Invalid enum");
            }
        }
        // The visibility switches override the status: a hidden ghost stays hidden in every state,
        // and a hidden real model is still shown while Snapped.
        if (!this.ShowGhostModule) {
            this.ghost.SetActiveRecursively (false);
        }
        if (!this.ShowRealModule && this.status != Status.Snapped) {
            this.activeModel.SetActiveRecursively (false);
        }
    }
    
    private void SetGhostColor (Color color) {
        foreach (Material ghostMaterial in this.ghostMaterials) {
            ghostMaterial.color = color;
        }
    }
}
