/*
 * Editor/runtime driver that turns a child SegmentGeneratorEditorBehavior into road geometry
 * through RoadModelConfig. It can then remove that geometry again. CreateRoadModel runs once per
 * isCreated cycle, either on Start or from the context menu. DeleteRoadMode undoes it in edit mode
 * and re-enables the generator object.
 */
using UnityEngine;

public class RoadModelGenerator : MonoBehaviour
{
    [HideInInspector]
    public bool isCreated = false;

    private SegmentGeneratorEditorBehavior behavior;
    /// <summary>
    /// In play mode this builds the road automatically unless isCreated was already set.
    /// </summary>
    void Start()
    {
        CreateRoadModel();
    }

    [ContextMenu("CreateRoadModel")]
    public void CreateRoadModel()
    {
        // Guard against building twice. DeleteRoadMode clears the flag to allow a rebuild.
        if (isCreated)
        {
            return;
        }
        isCreated = true;
        behavior = transform.GetComponentInChildren<SegmentGeneratorEditorBehavior>();
        if (behavior != null)
        {

            // Get the model.
            Transform modelTransform = transform.Find("model");
            if (modelTransform)
            {
                // Any earlier "model" child is removed so the new build does not stack on old
                // chunks.
                DestroyImmediate(modelTransform.gameObject);
            }

            modelTransform = new GameObject("model").transform;
            modelTransform.parent = transform;
            // The model copies the generator's local transform, so generated geometry appears
            // where the generator was placed.
            modelTransform.localPosition = behavior.transform.localPosition;
            modelTransform.localRotation = behavior.transform.localRotation;
            modelTransform.localScale = behavior.transform.localScale;
            // Get the segment from the behaviour, then create the track from it.


            // Create the chunks from the segment.
            RoadModelConfig.CreateChunkFromSegmentGenerator(
                behavior.segmentGenerator,
                transform,
                modelTransform);

            // Don't show the generator object any more.
            if(Application.isPlaying)
                DestroyImmediate(behavior.gameObject);
            else
                behavior.gameObject.SetActive(false);
        }
    }

    [ContextMenu("DeleteRoadMode")]
    public void DeleteRoadMode()
    {
        // Works only in edit mode and only after CreateRoadModel found a generator on this
        // instance.
        if (Application.isPlaying || behavior == null)
            return;
        isCreated = false;
        Obstacles obstacles = GetComponent<Obstacles>();
        if (obstacles != null)
        {
            if (obstacles.obstacle != null)
            {
                for (int i = 0; i < obstacles.obstacle.Length; i++)
                {
                    if (obstacles.obstacle[i] != null)
                    {
                        DestroyImmediate(obstacles.obstacle[i]);
                    }
                }
                obstacles.obstacle = null;
            }
            if (obstacles.build != null)
            {
                for (int i = 0; i < obstacles.build.Length; i++)
                {
                    if (obstacles.build[i] != null)
                    {
                        DestroyImmediate(obstacles.build[i]);
                    }
                }
                obstacles.build = null;
            }
            DestroyImmediate(obstacles);
        }
        Ground ground = GetComponent<Ground>();
        if (ground != null)
        {
            // Only point_A and point_B sit directly under this object. Intermediate nodes are
            // inside "model" and go with it below.
            DestroyImmediate(ground.trackNode[0].gameObject);
            DestroyImmediate(ground.trackNode[1].gameObject);
            DestroyImmediate(ground);
        }
        
        Spline spline = GetComponent<Spline>();
        if (spline != null)
            DestroyImmediate(spline);
        if (transform.Find("model"))
            DestroyImmediate(transform.Find("model").gameObject);
        // Brings back the generator that CreateRoadModel hid in edit mode.
        behavior.gameObject.SetActive(true);
    }
}
