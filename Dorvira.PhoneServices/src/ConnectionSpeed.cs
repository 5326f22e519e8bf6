namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Row index of the image quality matrices of ImageController: keep the four values and
    /// their order.
    /// </summary>
    public enum ConnectionSpeed
    {
        Unknown,
        Low,
        Normal,
        High
    }
}
