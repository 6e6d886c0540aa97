global using ItemID = ItemIDCustom;
