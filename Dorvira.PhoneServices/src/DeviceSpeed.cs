namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Column index of the image quality matrices of ImageController: keep the three values and
    /// their order.
    /// </summary>
    public enum DeviceSpeed
    {
        High,
        Normal,
        Low
    }
}
