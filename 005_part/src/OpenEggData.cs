/*
 * Plain containers for egg-opening state: OpenEggData groups four OpenEggInfo records with
 * reward-pack collections, two keyed by int and two flat lists. OpenEggInfo pairs two config ids
 * with an item array and an int rate array.
 */
using System.Collections.Generic;
using UnityEngine;

    public class OpenEggData
    {
        public OpenEggInfo mRole;
        public OpenEggInfo mPet;
        public OpenEggInfo mEvolveInfo;
        public OpenEggInfo mWeapon;
        /// <summary>
        /// The int key groups several reward-pack lists; m_WeaponRewardPacks is organised the same
        /// way.
        /// </summary>
        public Dictionary<int, List<EggRewardPack>> m_eggRewardPacks = new Dictionary<int, List<EggRewardPack>>();
        public List<EggRewardPack> m_roleEggRewardPacks = new List<EggRewardPack>();
        public List<EggRewardPack> m_evolveEggRewardPacks = new List<EggRewardPack>();
        public Dictionary<int, List<EggRewardPack>> m_WeaponRewardPacks = new Dictionary<int, List<EggRewardPack>>();
    }


    [System.Serializable]
    public class OpenEggInfo
    {
        public int configNormalId;
        public int configSuperId;
        public Item[] EggItems;
        /// <summary>
        /// Rates are stored as plain ints beside EggItems; how they are weighted is not set here.
        /// </summary>
        public int[] EggRate;
    }
