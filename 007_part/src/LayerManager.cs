/*
 * Lazily builds a single shared instance that looks up the Enemy, Ground and Obstacle layer
 * indices once, on first access. Unity's NameToLayer returns -1 for any layer name that is not
 * defined.
 */
using UnityEngine;

public class LayerManager
{
    private static LayerManager instance = null;
    public static LayerManager Instance
    {
        get
        {
            if (null == instance)
            {
                instance = new LayerManager();
                instance.Initalize();
            }
            return instance;
        }
    }

    public int EnemyLayer;
    public int GroundLayer;
    public int ObstacleLayer;

    private void Initalize()
    {
        EnemyLayer = LayerMask.NameToLayer("Enemy");
        GroundLayer = LayerMask.NameToLayer("Ground");
        ObstacleLayer = LayerMask.NameToLayer("Obstacle");
    }
}
