/*
 * The pay side of an outfit set. getPayConfigIDUnlock prices the set from which of its three items
 * are owned, and dealSuccess hands out the pieces after an unlock. The remaining queries return
 * fixed values: no upgrade or quick actions, a single level 1 and no reborns.
 */
namespace Data
{
    /// <summary>
    /// Buying an outfit set buys the pieces still missing: all three at priceAll, two at the price
    /// of that pair (priceAB, priceAC, priceBC), one at the price of its own item.
    /// </summary>
    public partial class CollocationConfig : IPayData
    {
        /// <summary>
        /// Only an unlock acts, and toLevel is ignored. Each of the three items is raised to at
        /// least one copy and level 1, so pieces already owned are kept as they are.
        /// </summary>
        public void dealSuccess(DealReason reason, int toLevel)
        {
            if (reason != DealReason.Unlock)
            {
                return;
            }
            int[] ids = { itemIDA, itemIDB, itemIDC };
            foreach (int id in ids)
            {
                Item item = ItemManager.instance.GetItem(id);
                if (item.Count <= 0)
                {
                    GameHelper.AddItemTo(ItemManager.instance, id, 1);
                }
                if (item.Level < 1)
                {
                    ItemManager.instance.UpgradeItemTo(id, 1);
                }
            }
        }

        /// <summary>
        /// Pairs are checked before single items, so the cheapest bundle covering exactly the
        /// missing pieces is picked. For example, owning only item C leaves A and B missing and
        /// returns priceAB, while owning A and C returns item B's own price.
        /// </summary>
        public int getPayConfigIDUnlock()
        {
            bool a = ItemManager.instance.GetItem(itemIDA).Count > 0;
            bool b = ItemManager.instance.GetItem(itemIDB).Count > 0;
            bool c = ItemManager.instance.GetItem(itemIDC).Count > 0;
            if (!a && !b && !c)
            {
                return priceAll;
            }
            if (!a && !b)
            {
                return priceAB;
            }
            if (!a && !c)
            {
                return priceAC;
            }
            if (!b && !c)
            {
                return priceBC;
            }
            if (!a)
            {
                return ItemManager.instance.GetItem(itemIDA).price;
            }
            if (!b)
            {
                return ItemManager.instance.GetItem(itemIDB).price;
            }
            return ItemManager.instance.GetItem(itemIDC).price;
        }

        public int getPayConfigIDUpgradeByLevel(int level)
        {
            return -1;
        }

        public int getPayConfigIDQuickReborn()
        {
            return -1;
        }

        public int getPayConfigIDQuickUpgrade()
        {
            return -1;
        }

        public int getMaxLevel()
        {
            return 1;
        }

        public int getMinLevel()
        {
            return 1;
        }

        public int getRebornMaxCount()
        {
            return 0;
        }
    }
}
