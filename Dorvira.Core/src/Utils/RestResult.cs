using System.Net;

namespace Dorvira.Core.Utils
{
    /// <summary>
    /// A reply of the server: its HTTP status and body (the error body too, when the status is
    /// not a success).
    /// </summary>
    public class RestResult
    {
        public RestResult(HttpStatusCode statusCode, string content)
        {
            StatusCode = statusCode;
            Content = content;
        }

        public HttpStatusCode StatusCode { get; private set; }

        public string Content { get; private set; }

        public bool IsSuccessful
        {
            get { return (int) StatusCode >= 200 && (int) StatusCode < 300; }
        }
    }
}
