namespace PNet
{
    /// <summary>
    /// Where a soldier added to the player stands in the training zone.
    /// </summary>
    public struct TrainingZoneInfo
    {
        public int user_soldier_id;
        public int train_position;
    }
}
