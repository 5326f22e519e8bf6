// Stand-in for Silverlight's System.Windows.DependencyProperty (Windows Phone).
namespace System.Windows
{
    public class DependencyProperty
    {
        private readonly PropertyMetadata _metadata;

        private DependencyProperty(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            _metadata = metadata;
        }

        public string Name { get; private set; }

        public Type PropertyType { get; private set; }

        public Type OwnerType { get; private set; }

        internal object DefaultValue
        {
            get
            {
                if (_metadata != null && _metadata.DefaultValue != null)
                {
                    return _metadata.DefaultValue;
                }
                return PropertyType.IsValueType ? Activator.CreateInstance(PropertyType) : null;
            }
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, typeMetadata);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return new DependencyProperty(name, propertyType, ownerType, defaultMetadata);
        }

        internal void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (_metadata != null && _metadata.PropertyChangedCallback != null)
            {
                _metadata.PropertyChangedCallback(d, e);
            }
        }
    }
}
