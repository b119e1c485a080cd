/*
 * Only stores an inspector-assigned array of mesh renderers.
 */
using UnityEngine;

public class RandVisualMesh : MonoBehaviour {

    public MeshRenderer[] meshes;
}
