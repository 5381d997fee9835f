/// <summary>
/// Progress of a set of loader items, as HLoader.getProgressForItems counts it.
/// </summary>
public class LoaderInfo
{
    /// <summary>
    /// Stored as given. Only the item counts feed the ratio and percentage.
    /// </summary>
    public int bytesLoaded;
    public int bytesTotal;
    public int bytesTotalCurrent;
    public int itemsLoaded;
    public int itemsTotal;
    public float weightPercent;
    public float percentLoaded;
    public float ratioLoaded;

    public LoaderInfo(int bytesLoaded, int bytesTotal, int bytesTotalCurrent, int itemsLoaded, int itemsTotal, float weightPercent)
    {
        this.bytesLoaded = bytesLoaded;
        this.bytesTotal = bytesTotal;
        this.bytesTotalCurrent = bytesTotalCurrent;
        this.itemsLoaded = itemsLoaded;
        this.itemsTotal = itemsTotal;
        this.weightPercent = weightPercent;
        // The ratio counts items, not bytes. Loading 3 of 4 items gives 0.75 and 75, and with no
        // items both stay 0 instead of dividing by zero.
        ratioLoaded = itemsTotal > 0 ? (float)itemsLoaded / itemsTotal : 0f;
        percentLoaded = ratioLoaded * 100f;
    }
}
