namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Image sizes as the server names them, cast to DorviraImageSize (same order: 640x480,
    /// 432x324, 240x180, 140x105, 100x75).
    /// </summary>
    public enum DorviraImageQuality
    {
        big,
        grid,
        m,
        list,
        Preview
    }
}
