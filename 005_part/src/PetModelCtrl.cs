/*
 * Shows one per-evolution-level model for a pet and scales the object by level. Each update method
 * fetches the shared PetManager and reads the pet's evolution level, or takes a level directly. It
 * then activates the matching LevelModels entry and hides the rest. Next it either sets the
 * current scale at once or sets a target that Update grows toward each frame. AutoFit fills
 * LevelModels from the child hierarchy and then does a quick refresh.
 */
using UnityEngine;

public class PetModelCtrl : MonoBehaviour {
    public int petID;

    private PetManager petManager;
    private PetAttribute petAttr;

    /// <summary>
    /// Indexed by evolution level minus one; AutoFit fills it from the first child's pet/levelN
    /// objects.
    /// </summary>
    public GameObject[] LevelModels;

    public static int MaxPetLevel = 5;

    private Transform mTrans;

    public bool isShowNext = false;

    /// <summary>
    /// Update moves curScale toward destScale at growTime scale units per second.
    /// </summary>
    float curScale = 0f;
    float destScale = 0f;
    float growTime = 0.5f;

    /// <summary>
    /// True while Update should step curScale toward destScale.
    /// </summary>
    bool update = false;

    void Awake()
    {
        mTrans = transform;
    }

    void OnEnable()
    {
    }

    public void UpdatePetModel()
    {
        UpdatePetModel(true);
    }

    //这个是用在升级时展现下一个宠物模型，没有升级到此时还是显示旧模型
    public void ShowNextModel()
    {
        isShowNext = true;
        UpdatePetModelNext(true);
    }

    public void UpdatePetModel(bool quick)
    {
        this.petManager = PetManager.SharedPetManager();


        if (this.petManager != null)
        {
            this.petAttr = this.petManager.GetPetAttribute(this.petID);


            for (int i = 0; i < this.LevelModels.Length; i++)
            {
                // Level 1 shows LevelModels[0]; a level of zero or past the array leaves every
                // model hidden.
                this.LevelModels[i].active = i == (this.petAttr.m_EvoLevel - 1);
            }

            for (int i = 0; i < this.LevelModels.Length; i++)
            {
                if (i == (this.petAttr.m_EvoLevel - 1))
                {
                    this.LevelModels[i].active = true;
                }
            }
        }

        // Scale is 1 - (4 - level) * 0.15, so level 1 gives 0.55, level 4 gives 1.0 and level 5
        // gives 1.15. The quick path only stores curScale and does not write the transform here.
        if (!quick)
        {
            destScale = 1.0f - (4 - this.petAttr.m_EvoLevel) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1.0f - (4 - this.petAttr.m_EvoLevel) * 0.15f;
        }

    }

    public void UpdateSkin(int level)
    {
        UpdateToLevel(level, false);
    }

    public void UpdatePetModelNext(bool quick)
    {
        this.petManager = PetManager.SharedPetManager();


        if (this.petManager != null)
        {
            this.petAttr = this.petManager.GetPetAttribute(this.petID);


            for (int i = 0; i < this.LevelModels.Length; i++)
            {
                // Index equals the evolution level, so the next level's model is shown.
                this.LevelModels[i].active = i == (this.petAttr.m_EvoLevel);
            }

            for (int i = 0; i < this.LevelModels.Length; i++)
            {
                if (i == (this.petAttr.m_EvoLevel))
                {
                    this.LevelModels[i].active = true;
                }
            }
        }

        if (!quick)
        {
            // Offset is 2 here, so evolution level 1 gives 0.85 and level 2 gives 1.0.
            destScale = 1.0f - (2 - this.petAttr.m_EvoLevel) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1.0f - (2 - this.petAttr.m_EvoLevel) * 0.15f;
        }

    }

    public void UpdateToLevel(int level, bool quick)
    {
        this.petManager = PetManager.SharedPetManager();


        if (this.petManager != null)
        {
            this.petAttr = this.petManager.GetPetAttribute(this.petID);

            for (int i = 0; i < this.LevelModels.Length; i++)
            {
                // Uses the level argument, not the pet's stored evolution level.
                this.LevelModels[i].active = i == (level - 1);
            }
        }

        if (!quick)
        {
            destScale = 1.0f - (4 - level) * 0.15f;
            update = true;
        }
        else
        {
            curScale = 1.0f - (4 - level) * 0.15f;
        }

    }

    void Update()
    {
        // Scale only grows: a target below curScale is reached in one frame through the clamp.
        // Growing from 0.55 to 0.7 at 0.5 per second takes 0.3 seconds.
        if (update && curScale != destScale)
        {
            curScale += Time.deltaTime * growTime;

            if (curScale > destScale)
            {
                curScale = destScale;

                update = false;
            }

            mTrans.localScale = Vector3.one * curScale;
        }
    }

    public void AutoFit()
    {
        var child = this.transform.GetChild(0);
        // An existing array shorter than MaxPetLevel is replaced so the loop below fits.
        if (this.LevelModels == null || this.LevelModels.Length < MaxPetLevel) this.LevelModels = new GameObject[MaxPetLevel];
        // Each pet/level1 to pet/level5 path must exist under the first child, or Find returns
        // null and reading gameObject throws.
        for (var i = 0; i < MaxPetLevel; i++) {
            this.LevelModels[i] = child.Find("pet/level" + (i + 1)).gameObject;
        }
        UpdatePetModel();
    }
}
