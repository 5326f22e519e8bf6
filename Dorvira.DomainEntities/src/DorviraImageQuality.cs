namespace Dorvira.DomainEntities
{
   /// <summary>
   /// Image sizes by the names the quality matrices use, each equal to its DorviraImageSize.
   /// </summary>
   public enum DorviraImageQuality
   {
      grid = DorviraImageSize.Width640Height480,
      big = DorviraImageSize.Width432Height324,
      m = DorviraImageSize.Width240Height180,
      list = DorviraImageSize.Width140Height105,
      Preview = DorviraImageSize.Width100Height75
   }
}
