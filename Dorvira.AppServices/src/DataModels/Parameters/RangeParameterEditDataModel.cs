/*
 * Edits a range as two ParameterEditDataModel halves, From and To, built from two category
 * parameters and presented as one parameter. Emptiness checks and value export are delegated to
 * both halves. Value import routes each info to the half whose id it carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dorvira.DomainEntities.Parameters;

namespace Dorvira.AppServices.DataModels.Parameters
{
    public class RangeParameterEditDataModel : ParameterEditDataModelBase
    {
        /// <summary>
        /// Subscribing attaches the handler to both halves, so it runs when either end's selection
        /// changes.
        /// </summary>
        public override event Action<ParameterEditDataModel, CategoryParameterValue, CategoryParameterValue> ValueSelected
        {
            add
            {
                From.ValueSelected += value;
                To.ValueSelected += value;
            }
            remove
            {
                From.ValueSelected -= value;
                To.ValueSelected -= value;
            }
        }

        public RangeParameterEditDataModel(string id, CategoryParameter from, CategoryParameter to)
            : base(id, from.Type, from.IsRequired, CreateTitle(to))
        {
            From = new ParameterEditDataModel(from);
            To = new ParameterEditDataModel(to);
        }

        #region Удобные свойства

        public ParameterEditDataModel From { get; set; }
        public ParameterEditDataModel To { get; set; }

        #endregion

        #region Переопределенные члены базового класса

        /// <summary>
        /// The range counts as empty as soon as either end is empty.
        /// </summary>
        public override bool IsEmpty()
        {
            return From.IsEmpty() || To.IsEmpty();
        }

        public override IEnumerable<ParameterValueInfo> GetValueInfos()
        {
            // Yields zero, one or two infos, From's before To's.
            return From.GetValueInfos().Concat(To.GetValueInfos());
        }

        public override void ApplyValueInfo(ParameterValueInfo value)
        {
            if (value.ParameterId == From.Id)
                From.ApplyValueInfo(value);
            else if (value.ParameterId == To.Id)
                To.ApplyValueInfo(value);
            else
                throw new InvalidOperationException();
        }

        #endregion

        /// <summary>
        /// Strips a trailing ", от" or ", до" with any spaces after the comma, ignoring case, so
        /// "Цена, до" becomes "Цена"; other titles pass through unchanged.
        /// </summary>
        private static string CreateTitle(CategoryParameter to)
        {
            Regex rx = new Regex(@",\s*(от|до)$", RegexOptions.IgnoreCase);
            return rx.Replace(to.Title, String.Empty);
        }

    }

}
