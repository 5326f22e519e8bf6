/*
 * Wraps a data item with one label for lists and one for pickers. Equality and hash codes depend
 * only on Data, so items with equal data are equal whatever their labels, and the implicit
 * conversion unwraps the item to its data.
 */
using System;
using Caliburn.Micro;

namespace Dorvira.AppServices.DataModels
{
    public class ListItemDataModel<T> : PropertyChangedBase, IEquatable<ListItemDataModel<T>>, IComparable where T : class, IEquatable<T>
    {
        /// <summary>
        /// Ordering uses Data's own CompareTo only when T implements IComparable; otherwise, or
        /// when Data or obj is null, the result is 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            var item = obj as ListItemDataModel<T>;
            
            if(typeof(IComparable).IsAssignableFrom(typeof(T)))
            {
                if(Data == null || obj == null)
                    return 0;

                return (Data as IComparable).CompareTo(item.Data);
            }

            return 0;
        }

        /// <summary>
        /// A null wrapper converts to null rather than throwing.
        /// </summary>
        public static implicit operator T(ListItemDataModel<T> value)
        {
            return value==null? null : value.Data;
        }

        public ListItemDataModel()
        { }

        public ListItemDataModel(T data, string label, string labelOnPicker = null)
        {
            Data = data;
            LabelInList = label;
            // When no picker label is given, the picker shows the list label.
            LabelOnPicker = labelOnPicker ?? label;
        }

        public T Data { get; private set; }
        
        public string LabelInList { get; set; }
        
        public string LabelOnPicker { get; set; }

        public override string ToString()
        {
            var dataName = "null";
            if(Data != null)
                dataName = Data.ToString();
            
            // With null Data this gives "Label (null)".
            return string.Format("{0} ({1})", LabelInList, dataName);
        }

        #region Implementation of IEquatable<ListItemDataModel>

        public bool Equals(ListItemDataModel<T> other)
        {
            if (ReferenceEquals(null, other))
                return false;
            // Two items with null Data count as equal.
            if(other.Data== null && Data == null)
                return true;
            if(other.Data== null || Data== null)
                return false;

            return Data.Equals(other.Data);
        }

        #endregion

        #region Overrides of Object

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime type must match, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals(obj as ListItemDataModel<T>);
        }

        public override int GetHashCode()
        {
            // Every item with null Data hashes to T's type hash, which keeps hashing consistent
            // with Equals treating such items as equal.
            return Data==null? typeof(T).GetHashCode() : Data.GetHashCode();
        }

        #endregion
    }
}
