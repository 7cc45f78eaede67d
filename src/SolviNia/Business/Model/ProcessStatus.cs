namespace LanviTia.SolviNia.Business.Model
{
    /// <summary>
    /// Stored in TourRequest.ProcessStatus: a request the web service refused is set to Failed.
    /// </summary>
    public enum ProcessStatus : short
    {
        Processed = 0,
        Failed = 1
    }
}
