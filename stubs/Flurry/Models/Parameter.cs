// Stand-in for the Flurry analytics SDK's event parameter (FlurryWP7SDK.Models.Parameter): a name and a value.
namespace FlurryWP7SDK.Models
{
    public class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
