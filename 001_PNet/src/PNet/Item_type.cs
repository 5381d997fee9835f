namespace PNet
{
    /// <summary>
    /// Item kinds of the user item list, compared with ItemData.itemType (an int).
    /// </summary>
    public static class Item_type
    {
        public const int ITEM_TYPE_BOX = 1;
        public const int ITEM_TYPE_EXP = 2;
        public const int ITEM_TYPE_TRAIN = 3;
        public const int ITEM_TYPE_DIVINE = 4;
        public const int ITEM_TYPE_BAODI = 5;
        public const int ITEM_TYPE_TAPE = 6;
        public const int ITEM_TYPE_DANSLOT = 7;
        public const int ITEM_TYPE_SOLIDER_FRAG = 8;
        public const int ITEM_TYPE_HERO_FRAG = 9;
    }
}
