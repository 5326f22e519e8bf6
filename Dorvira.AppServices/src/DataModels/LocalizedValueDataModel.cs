/*
 * Pairs a value of any type with a description string, both set by the constructor and writable
 * afterwards.
 */
namespace Dorvira.AppServices.DataModels
{
    public class LocalizedValueDataModel<T>
    {
        public LocalizedValueDataModel(T value, string description)
        {
            Value = value;
            Description = description;
        }

        public T Value { get; set; }

        public string Description { get; set; }
    }
}
