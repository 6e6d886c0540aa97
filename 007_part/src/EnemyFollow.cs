using UnityEngine;

//剧情跟随类敌人
public class EnemyFollow : MonoBehaviour {

    /// <summary>
    /// Assigned in Start but never read.
    /// </summary>
    Transform Self;

    public humansState EnemyState;
    
    public EnemyAnimSc enemyAnim;

    // Use this for initialization
    void Start () {
        Self = transform;
    }
	
	// Update is called once per frame
	void Update () {
        // Runs the animation every frame; enemyAnim must be assigned.
        enemyAnim.PlayAnims();
    }
}
