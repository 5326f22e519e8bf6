/*
 * Turns a local date into a relative label by calendar day: today, yesterday, or else the current
 * culture's long date. The created form appends the localized In word and the short time.
 */
using System;
using Dorvira.Localization;

namespace Dorvira.DomainLogic.Converters
{
    public static class AdAgeConverter
    {
        public static string ToHumanAgeString(DateTime localDate)
        {
            if (localDate.Date == DateTime.Today)
            {
                return UIStrings.Today;
            }
            if (localDate.Date == DateTime.Today.AddDays(-1))
            {
                return UIStrings.Yesterday;
            }
            return localDate.ToLongDateString();
        }

        public static string ToCreatedDateTimeHumanString(DateTime localDate)
        {
            var dateString = AdAgeConverter.ToHumanAgeString(localDate);
            var timeString = localDate.ToShortTimeString();

            return string.Format("{0} {1} {2}", dateString, UIStrings.In, timeString);
        }
    }
}
