// Stands in for NGUI's NGUIDebug: the on-screen debug log; here the lines go to Debug.Log.
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
    public static void Log(params object[] objs)
    {
        string text = "";
        for (int i = 0; i < objs.Length; i++)
        {
            if (i > 0) text += ", ";
            text += objs[i] == null ? "null" : objs[i].ToString();
        }
        Debug.Log(text);
    }
}
