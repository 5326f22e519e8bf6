/*
 * A JSON array of ErrorMessage items, read as a plain List.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    public class ErrorMessageCollection : List<ErrorMessage>
    {
    }
}
