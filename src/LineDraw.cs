/*
 * Draws a hexagon outline in screen space with immediate-mode GL after the camera renders. Sizes
 * are given in a 640-wide reference layout and scaled by Screen.width / 640. They are then divided
 * by the screen size, because GL.LoadOrtho maps the viewport to 0..1. SetNewPos changes the centre
 * that OnPostRender hands to DrawGrid1 on later frames. DrawGrid draws the same shape but centres
 * it with a scaled 320,480 instead of _Offset.
 */
using UnityEngine;

public class LineDraw : MonoBehaviour
{
    public Material mat;
    protected UIRoot mRoot;
    public Color color = Color.red;
    public Vector2 _pos1 = new Vector2(320f, 480f);
    /// <summary>
    /// _Offset is added without scaling, in pixels. The default 320,480 is the middle of a 640 by
    /// 960 screen.
    /// </summary>
    public Vector2 _Offset = new Vector2(320f, 480f);
    public bool isReady = true;

    void Start()
    {
        mRoot = NGUITools.FindInParents<UIRoot>(transform.parent);
        // Builds a line material from inline shader source that binds vertex colour, blends by
        // alpha, and turns off depth writes and culling, so GL.Color and its alpha take effect.
        mat = new Material("Shader \"Lines/Colored Blended\" {SubShader { Pass {   BindChannels { Bind \"Color\",color }   Blend SrcAlpha OneMinusSrcAlpha   ZWrite Off Cull Off Fog { Mode Off }} } }");    
    }


    public void SetNewPos(Vector2 pos)
    {
        _pos1 = pos;
    }

    public void DrawGrid1(Vector2 pos)
    {
        // rate converts reference units to pixels. On a 1280-wide screen it is 2, so the hexagon
        // ends up 200 pixels wide.
        float rate = Screen.width / 640f; 
        pos.x += _Offset.x;
        pos.y += _Offset.y;
        // Vertices go clockwise from the top-left. The top and bottom edges sit at plus and minus
        // 44 and span 50 units, and the side points lie at plus and minus 50 on the centre line.
        Vector3 v1 = new Vector3(pos.x - 25 * rate, pos.y + 44 * rate, 0);
        Vector3 v2 = new Vector3(pos.x + 25 * rate, pos.y + 44 * rate, 0);
        Vector3 v3 = new Vector3(pos.x + 50 * rate, pos.y, 0);
        Vector3 v4 = new Vector3(pos.x + 25 * rate, pos.y - 44 * rate, 0);
        Vector3 v5 = new Vector3(pos.x - 25 * rate, pos.y - 44 * rate, 0);
        Vector3 v6 = new Vector3(pos.x - 50 * rate, pos.y, 0);

        GL.PushMatrix();
        // mat is created in Start, so drawing relies on Start having run first.
        mat.SetPass(0);
        GL.LoadOrtho();
        // GL.LINES consumes vertices in pairs, so each corner is emitted twice, and the last pair
        // closes v6 back to v1.
        GL.Begin(GL.LINES);
        GL.Color(color);

        // rate is reset to 1 so the multiplications below leave the pixel values unchanged, and
        // only the division into 0..1 remains.
        rate = 1f;
        GL.Vertex3(v1.x * rate / Screen.width, v1.y * rate / Screen.height, v1.z);
        GL.Vertex3(v2.x * rate / Screen.width, v2.y * rate / Screen.height, v2.z);

        GL.Vertex3(v2.x * rate / Screen.width, v2.y * rate / Screen.height, v2.z);
        GL.Vertex3(v3.x * rate / Screen.width, v3.y * rate / Screen.height, v3.z);

        GL.Vertex3(v3.x * rate / Screen.width, v3.y * rate / Screen.height, v3.z);
        GL.Vertex3(v4.x * rate / Screen.width, v4.y * rate / Screen.height, v4.z);

        GL.Vertex3(v4.x * rate / Screen.width, v4.y * rate / Screen.height, v4.z);
        GL.Vertex3(v5.x * rate / Screen.width, v5.y * rate / Screen.height, v5.z);

        GL.Vertex3(v5.x * rate / Screen.width, v5.y * rate / Screen.height, v5.z);
        GL.Vertex3(v6.x * rate / Screen.width, v6.y * rate / Screen.height, v6.z);

        GL.Vertex3(v6.x * rate / Screen.width, v6.y * rate / Screen.height, v6.z);
        GL.Vertex3(v1.x * rate / Screen.width, v1.y * rate / Screen.height, v1.z);
        GL.End();
        GL.PopMatrix();
    }



    public void DrawGrid(Vector2 pos)
    {
        float rate = Screen.width / 640f; 
        // Unlike DrawGrid1, the offset is scaled here. On a 1280 by 1920 screen rate is 2, so pos
        // (0,0) becomes (640, 960), which is (0.5, 0.5) after the divide, and v3 at x 740 maps to
        // about 0.578.
        pos.x += 320f*rate;
        pos.y += 480f*rate;
        Vector3 v1 = new Vector3(pos.x - 25 * rate, pos.y + 44 * rate, 0);
        Vector3 v2 = new Vector3(pos.x + 25 * rate, pos.y + 44 * rate, 0);
        Vector3 v3 = new Vector3(pos.x + 50 * rate, pos.y, 0);
        Vector3 v4 = new Vector3(pos.x + 25 * rate, pos.y - 44 * rate, 0);
        Vector3 v5 = new Vector3(pos.x - 25 * rate, pos.y - 44 * rate, 0);
        Vector3 v6 = new Vector3(pos.x - 50 * rate, pos.y, 0);

        GL.PushMatrix();
        mat.SetPass(0);
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        GL.Color(color);

        rate = 1f;
        GL.Vertex3(v1.x * rate / Screen.width, v1.y * rate / Screen.height, v1.z);
        GL.Vertex3(v2.x * rate / Screen.width, v2.y * rate / Screen.height, v2.z);

        GL.Vertex3(v2.x * rate / Screen.width, v2.y * rate / Screen.height, v2.z);
        GL.Vertex3(v3.x * rate / Screen.width, v3.y * rate / Screen.height, v3.z);

        GL.Vertex3(v3.x * rate / Screen.width, v3.y * rate / Screen.height, v3.z);
        GL.Vertex3(v4.x * rate / Screen.width, v4.y * rate / Screen.height, v4.z);

        GL.Vertex3(v4.x * rate / Screen.width, v4.y * rate / Screen.height, v4.z);
        GL.Vertex3(v5.x * rate / Screen.width, v5.y * rate / Screen.height, v5.z);

        GL.Vertex3(v5.x * rate / Screen.width, v5.y * rate / Screen.height, v5.z);
        GL.Vertex3(v6.x * rate / Screen.width, v6.y * rate / Screen.height, v6.z);

        GL.Vertex3(v6.x * rate / Screen.width, v6.y * rate / Screen.height, v6.z);
        GL.Vertex3(v1.x * rate / Screen.width, v1.y * rate / Screen.height, v1.z);
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Unity calls OnPostRender on components attached to a camera, so this script has to sit on a
    /// camera to draw.
    /// </summary>
    void OnPostRender()
    {

        DrawGrid1(_pos1);
    }
}
