/*
 * Draws coloured line segments over a camera's image with immediate-mode GL after it renders. One
 * material, compiled at runtime from ShaderLab source in the first Awake, is shared by every
 * LineDrawer. OnPostRender, which Unity calls for components on a camera, then draws each Line.
 */
using UnityEngine;

[System.Serializable]
public class Line
{
    public Vector3[] Vertices;
    public Color Color = Color.black; 
}

public class LineDrawer : MonoBehaviour
{
    private static Material material;
    public Line[] Lines;
          
    /// <summary>
    /// Alpha-blended, without depth writes or culling, with vertex colour bound so that GL.Color
    /// tints each line.
    /// </summary>
    private static string matrialCode = 
        "Shader \"Lines/Colored Blended\"{ " +
            	"\tSubShader " +
                "\t{ " +
                	"\t\tPass " +
                    "\t\t{ " +
                    	"\t\t\tBlend SrcAlpha OneMinusSrcAlpha " +
                    	"\t\t\tZWrite Off " +
                        "\t\t\tCull Off " +
                        "\t\t\tFog { Mode Off } " +
                        "\t\t\tBindChannels " +
                        "\t\t\t{" +
                            "\t\t\t\tBind \"vertex\", vertex " +
                            "\t\t\t\tBind \"color\", color " +
                        "\t\t\t}" +
                    "\t\t}" +
            	"\t}" +
            "}";
    
    void Awake()
    {
        if (material == null)
        {
            material = new Material(matrialCode);
            material.hideFlags = HideFlags.HideAndDontSave;
            material.shader.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    void OnPostRender()
    {
        if (Render == false) { return; }
        
        material.SetPass(0);

        foreach (var line in Lines)
        {
            if (line == null || line.Vertices == null) { continue; }
            
            // GL.LINES consumes vertices in pairs, so [a, b, c, d] draws a–b and c–d, not a
            // connected path.
            GL.Begin(GL.LINES);
            GL.Color(line.Color);
            
            foreach (var vertice in line.Vertices)
            {
                GL.Vertex(vertice);	
            }
            
            GL.End();
        }
    }

    public bool Render = true;
}
