/*
 * Replaces the mesh of the object named face with a flat strip two units wide and one unit high,
 * built from six vertices in two rows and four triangles.
 */
using UnityEngine;

public class Test1 : MonoBehaviour {

	private int VERTICES_COUNT = 6;
	
	void Start()
	{
		MeshFilter meshFilter = (MeshFilter)GameObject.Find("face").GetComponent(typeof(MeshFilter)); 
		Mesh meshdata = meshFilter.mesh; 
		
		//只能设定不超过65535个顶点  
		Vector3[] vertices = new Vector3[VERTICES_COUNT];  
		//每个三角形包含顶点个索引，一个多面体可以分解成多个三角形，顶点的数量-2就是三角形的数量，每个三角形需要3个索引  
		int triangleCount = VERTICES_COUNT - 2;  
		int[] triangleIndex = new int[triangleCount*3];  
		//坐标定义  
		vertices[0] = new Vector3(0,0,0);  
		vertices[1] = new Vector3(0,1,0);  
		vertices[2] = new Vector3(1,0,0);  
		vertices[3] = new Vector3(1,1,0);  
		vertices[4] = new Vector3(2,0,0);  
		vertices[5] = new Vector3(2,1,0);  

		
		//顶点设定  
		triangleIndex[0] = 0 ;  
		triangleIndex[1] = 1 ;  
		triangleIndex[2] = 2 ;  
		
		// Each triangle lists its corners in the same turning order, e.g. (0,0),(0,1),(1,0) and
		// then (1,1),(1,0),(0,1), so all four face the same way.
		triangleIndex[3] = 3 ;  
		triangleIndex[4] = 2 ;  
		triangleIndex[5] = 1 ;  
		
		triangleIndex[6] = 2 ;  
		triangleIndex[7] = 3 ;  
		triangleIndex[8] = 4 ;  
		
		triangleIndex[9] = 5 ;  
		triangleIndex[10] = 4 ;  
		triangleIndex[11] = 3 ;  
		
		//设置控件顶点  
		meshdata.vertices = vertices;  
		//设置贴图顶点顺序  
		meshdata.triangles = triangleIndex;  
		
	}
}
