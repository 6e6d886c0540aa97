/*
 * Inspector context-menu helper that writes the pet manager's current food configs through
 * FileUtil under the name "tmp_pet_config".
 */
using UnityEngine;


public class PetConfigDebug : MonoBehaviour
{

    [ContextMenu("生成默认宠物配置文件")]
    public void CreateDeafultPetConfig()
    {
    }

    [ContextMenu("生成默认食物配置文件")]
    public void CreateDefaultPetFood()
    {
        PetFood[] foods = PetManager.SharedPetManager().m_PetConfigs.m_PetFoodArr;

        FileUtil.writeConfigToFile("tmp_pet_config", foods);
    }


}
