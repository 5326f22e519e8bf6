// Stand-in of the classifieds server: a failed request, written out as the error body with its status.
using System;
using System.Collections.Generic;
using Dorvira.Domain.DTO;

namespace DorviraApi
{
    public class ApiError : Exception
    {
        public ApiError(int status, string message, Dictionary<string, ErrorMessageCollection> messages = null)
            : base(message)
        {
            Status = status;
            Messages = messages;
        }

        public int Status { get; private set; }

        /// <summary>
        /// Field to its messages; "params" holds one message per parameter id.
        /// </summary>
        public Dictionary<string, ErrorMessageCollection> Messages { get; private set; }

        public static ApiError NotFound()
        {
            return new ApiError(404, "Not found");
        }

        /// <summary>
        /// Adds a message for the field (key: rule or parameter id) to the list the request will fail with.
        /// </summary>
        public static void Add(Dictionary<string, ErrorMessageCollection> messages, string field, string key, string message)
        {
            if (!messages.ContainsKey(field))
            {
                messages[field] = new ErrorMessageCollection();
            }

            messages[field].Add(new ErrorMessage { Key = key, Message = message });
        }

        /// <summary>
        /// Throws a 400 when any message was collected.
        /// </summary>
        public static void ThrowIfAny(Dictionary<string, ErrorMessageCollection> messages)
        {
            if (messages.Count > 0)
            {
                throw new ApiError(400, "Bad request", messages);
            }
        }
    }
}
