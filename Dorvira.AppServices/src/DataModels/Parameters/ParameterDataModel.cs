/*
 * Flat id, title and value for showing one parameter's chosen value.
 */
namespace Dorvira.AppServices.DataModels.Parameters
{
    public class ParameterDataModel
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Value { get; set; }
    }
}
