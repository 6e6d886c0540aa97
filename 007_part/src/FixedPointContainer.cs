/*
 * Spawns queued enemy containers one at a time. On each frame, once no grouped enemy is alive, it
 * activates the previous container's obstacle group and then resets and fills the next container.
 * When the queue runs dry, IsStand turns off, and only after that can SetFirstContainer queue a
 * new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FixedPointContainer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the instance that wakes last is the one stored here.
    /// </summary>
    public static FixedPointContainer Instance;

    public bool IsStand { get; private set; }

    private EnemyContainer mPreContainer;
    private List<EnemyContainer> mListContainer = new List<EnemyContainer>();

    public void SetFirstContainer(List<EnemyContainer> data)
    {
        if (IsStand) return;
        IsStand = true;
        mPreContainer = null;
        mListContainer.AddRange(data);
    }

    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (!IsStand) return;
        if (!EnemyManager.Instance.CanCreateContainerEnemy()) return;
        if (mPreContainer != null)
        {
            mPreContainer.ActiveObstacleGroup();
        }
        if (0 == mListContainer.Count)
        {
            IsStand = false;
            return;
        }
        EnemyContainer container = mListContainer[0];
        container.Reset();
        container.CreateALL(null);
        mListContainer.RemoveAt(0);
        mPreContainer = container;
    }
}
