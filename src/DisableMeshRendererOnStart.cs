/*
 * Hides this object's mesh at startup by disabling its MeshRenderer once.
 */
using UnityEngine;

public class DisableMeshRendererOnStart : MonoBehaviour
{
    private MeshRenderer meshRenderer;

    void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.enabled = false;
    }
}
