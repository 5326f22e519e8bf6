/*
 * Declares a loaded flag and an Initialized event for a model that needs setting up before use.
 */
using System;


namespace Dorvira.AppServices.DataModels
{
    public interface IInitRequired
    {
        bool IsInitializedAndLoaded { get; }
        event Action Initialized;
    }
}
