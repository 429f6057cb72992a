/*
 * Applies a named mesh to every cube in a 6 by 6 grid of child mesh filters. Start builds a lookup
 * from each mesh name with any leading "cube_" removed, so SetMesh must run after Start. An empty
 * or unknown name falls back to the first mesh. Generate runs from Reset in the editor and lays
 * the children out as the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MapCubeMatrix : MonoBehaviour
{
    [SerializeField] Mesh[] meshes;
    [SerializeField] MeshFilter[] meshFilters;

    Dictionary<string, Mesh> meshMap;
    
    void Start()
    {
        meshMap = new Dictionary<string, Mesh>();
        foreach (var mesh in meshes)
        {
            // "cube_stone" is stored under "stone"; a later mesh with the same key replaces the
            // earlier one.
            var meshName = mesh.name.StartsWith("cube_") ? mesh.name.Substring(5) : mesh.name;
            meshMap[meshName] = mesh;
        }
    }
    
    public void SetMesh(string meshName)
    {
        if (string.IsNullOrEmpty(meshName) || !meshMap.TryGetValue(meshName, out var mesh))
        {
            mesh = meshes[0];
        }
        
        foreach (var meshFilter in meshFilters)
        {
            meshFilter.mesh = mesh;
        }
    }

    /// <summary>Editor tool</summary>
    void Generate()
    {
        var children = GetComponentsInChildren<Transform>()
            .Select(t => t.gameObject)
            .Where(g => g != gameObject)
            .ToArray();

        meshFilters = children.Select(g => g.GetComponent<MeshFilter>()).ToArray();
        
        // This needs at least 36 children. Child x + y * 6 is named "x|y" and placed one unit
        // apart from -2.5 to 2.5 on x and z; for example, index 8 is x 2, y 1 at (-0.5, 0, -1.5).
        for (var x = 0; x < 6; x++)
        {
            for (var y = 0; y < 6; y++)
            {
                var pos = new Vector3(-2.5f + x, 0, -2.5f + y);
                var child = children[x + y * 6];
                child.name = x + "|" + y;
                child.transform.localPosition = pos;
            }
        }
    }

    void Reset()
    {
        Generate();
    }
}
