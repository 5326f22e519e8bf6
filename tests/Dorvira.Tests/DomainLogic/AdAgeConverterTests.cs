/*
 * Tests AdAgeConverter's day wording: today and yesterday get words, any other day its long date,
 * and a created date adds the short time after "в".
 */
using System;
using Dorvira.DomainLogic.Converters;
using Xunit;

namespace Dorvira.Tests.DomainLogic
{
    public class AdAgeConverterTests
    {
        [Theory]
        [InlineData(0, "сегодня")]
        [InlineData(-1, "вчера")]
        [InlineData(-2, null)]
        [InlineData(1, null)]
        public void ToHumanAgeString(int days, string expected)
        {
            // 14:00 keeps the date well inside its day; two days back and one ahead expect the
            // long date string.
            var date = DateTime.Today.AddDays(days).AddHours(14);

            Assert.Equal(expected ?? date.ToLongDateString(), AdAgeConverter.ToHumanAgeString(date));
        }

        [Fact]
        public void ToCreatedDateTimeHumanString_AddsTime()
        {
            var date = DateTime.Today.AddHours(9).AddMinutes(5);

            Assert.Equal("сегодня в " + date.ToShortTimeString(), AdAgeConverter.ToCreatedDateTimeHumanString(date));
        }
    }
}
