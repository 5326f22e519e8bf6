/*
 * Lets a tree node expose its children and its parent, each typed T.
 */
using System.Collections.Generic;

namespace Dorvira.App.Interaction
{

    public interface ILinqTree<T>
    {

        IEnumerable<T> Children();

        T Parent { get; }

    }

   
}
