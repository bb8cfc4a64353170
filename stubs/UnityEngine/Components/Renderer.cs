// Stand-in for the Unity engine (UnityEngine): Renderer, MeshRenderer, MeshFilter and LineRenderer, data only (nothing is drawn); see README.
namespace UnityEngine
{
    /// <summary>Draws an object: it keeps its materials and enabled flag.</summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        [System.NonSerialized]
        bool instanced;

        public bool enabled { get; set; } = true;

        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                shared[0] = value;
            }
        }

        /// <summary>This renderer's own copy of its material, made on first get.</summary>
        public Material material
        {
            get
            {
                MakeInstances();
                return shared[0];
            }
            set
            {
                sharedMaterial = value;
                instanced = false;
            }
        }

        public Material[] materials
        {
            get
            {
                MakeInstances();
                return (Material[])shared.Clone();
            }
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                instanced = false;
            }
        }

        void MakeInstances()
        {
            if (instanced)
            {
                return;
            }
            if (shared.Length == 0)
            {
                shared = new Material[1];
            }
            for (int i = 0; i < shared.Length; i++)
            {
                Material source = shared[i] ?? new Material(string.Empty);
                shared[i] = new Material(source);
                shared[i].name = source.name + " (Instance)";
            }
            instanced = true;
        }
    }

    /// <summary>Draws the mesh of a MeshFilter.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Holds a mesh (none here).</summary>
    public class MeshFilter : Component
    {
    }

    /// <summary>A line through points: the points are kept.</summary>
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref positions, count < 0 ? 0 : count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }
    }
}
