using System;
using System.Diagnostics;

namespace Dorvira.Core
{
    /// <summary>
    /// Start-up timing log: Init writes the moment the application object is created.
    /// </summary>
    public static class TimeLog
    {
        public static void Init()
        {
            Debug.WriteLine("TimeLog: application started at {0:O}", DateTime.Now);
        }
    }
}
