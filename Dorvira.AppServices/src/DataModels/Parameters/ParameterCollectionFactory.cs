/*
 * Creates ParameterCollection instances that all share the controller given at construction,
 * either empty or already filled with grouped parameters.
 */
using System.Collections.Generic;
using Dorvira.AppServices.Controllers;
using Dorvira.DomainEntities.Parameters;

namespace Dorvira.AppServices.DataModels.Parameters
{
    public class ParameterCollectionFactory
    {
        private readonly ParameterController _paramController;

        public ParameterCollectionFactory(ParameterController paramController)
        {
            _paramController = paramController;
        }

        public ParameterCollection CreateEmpty()
        {
            return new ParameterCollection(_paramController);
        }

        /// <summary>
        /// A filled collection raises its initial Add events inside the constructor, before any
        /// handler can subscribe.
        /// </summary>
        public ParameterCollection CreateForParameters(IEnumerable<CategoryParameter> parameters)
        {
            return new ParameterCollection(_paramController, parameters);
        }
    }
}
