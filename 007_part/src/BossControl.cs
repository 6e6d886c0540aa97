using UnityEngine;

/// <summary>
/// A boss marker of an obstacle group. Its EnemyContainer creates the boss (pool "Enemy",
/// enemyId) where the marker stands; StageAPos, StageBPos and StageCPos are the boss's stage
/// points, kept with the level data.
/// </summary>
public class BossControl : BaseEnemyControl
{
    public Vector3 StageAPos;
    public Vector3 StageBPos;
    public Vector3 StageCPos;

    public override void CreateEnemy(EnemyContainer container, EnemyControl firstEnemy)
    {
        if (LevelModelManager.Instance != null && LevelModelManager.Instance.isReachedTarget)
            return;

        GameObject obj = LTPoolManager.Instance.Spawn(LTPoolConfig.Enemy, enemyId, true);
        if (obj == null)
            return;
        obj.transform.position = Trans.position;
        obj.transform.rotation = Trans.rotation;
        EnemyBase boss = obj.GetComponent<EnemyBase>();
        if (boss != null)
        {
            boss.IsInGroup = null != container;
            EnemyManager.Instance.AddEnemy(boss);
        }
    }
}
