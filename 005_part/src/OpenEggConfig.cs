/*
 * Default egg strings for four kinds: each price is comma-separated two-part underscore pairs, and
 * each item list uses the three-part entries that EggRewardPack.Parse reads.
 */
using UnityEngine;


    public class OpenEggConfig
    {
        public string roleEggPrice = "20_2000,21_10";
        public string roleEggItems = "20_100_25,101_1_25,102_1_25,103_1_25";
        public string petEggPrice = "20_2000,21_10";
        public string petEggItems = "21_10_25,101_1_25,102_1_25,103_1_25";
        public string evolveEggPrice = "20_2000,21_10";
        public string evolveEggItems = "21_10_25,101_1_25,102_1_25,103_1_25";
        public string weaponEggPrice = "20_2000,21_10";
        public string weaponEggItems = "21_10_25,101_1_25,102_1_25,103_1_25";
    }
