/*
 * Keeps a trigger MeshCollider roughly in step with an animated skinned mesh. OnEnable and
 * OnDisable switch a flag that gates Update. While the flag is set, Update bakes the current
 * skinned pose into one reused Mesh every refreshStep seconds.
 */
using UnityEngine;

public class RealTimeMeshCollider : MonoBehaviour {
    private SkinnedMeshRenderer meshRender;
    private MeshCollider collider;
    /// <summary>
    /// Seconds between re-bakes. At 60 fps the default 0.7 gives a bake about every 42 frames.
    /// </summary>
    public float refreshStep = 0.7f;
    private Mesh colliderMesh = null;
    private bool isStart = false;
    private float stepTime = 0;

    void Start() {
        this.meshRender = gameObject.GetComponent<SkinnedMeshRenderer>();
        // The collider is added at Start, so each Start call attaches another MeshCollider.
        collider = gameObject.AddComponent<MeshCollider>();
        this.collider.isTrigger = true;
        this.colliderMesh = new Mesh();
    }

    private void OnDestroy() {
        this.isStart = false;
    }

    private void OnDisable() {
        this.isStart = false;
    }
    private void OnEnable() {
        this.isStart = true;
    }

    void Update() {
        if (!this.isStart) {
            return;
        }
        this.stepTime += Time.deltaTime;
        if (this.stepTime < this.refreshStep) {
            return;
        }
        this.stepTime = 0;
        this.meshRender.BakeMesh(this.colliderMesh);
        // Clearing sharedMesh before assigning the same Mesh instance again makes the collider
        // rebuild from the newly baked vertices.
        this.collider.sharedMesh = null;
        this.collider.sharedMesh = this.colliderMesh;


    }
}
