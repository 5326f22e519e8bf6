/*
 * Reply to a send-message request, carrying only the inherited Success flag.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class SendMessageResponse : SuccessResponseBase
    {
    }
}
