/*
 * Checks Validation.IsEmailValid on a table of addresses and checks that a long address with no
 * dot after the @ gets an answer within five seconds.
 */
using System;
using System.Threading.Tasks;
using Dorvira.DomainLogic;
using Xunit;

namespace Dorvira.Tests.DomainLogic
{
    public class ValidationTests
    {
        [Theory]
        [InlineData("ivan@mail.ru", true)]
        [InlineData("ivan.mail.ru", false)]
        [InlineData("ivan@mail", false)]
        [InlineData("ivan@mail.r", false)]
        [InlineData("@mail.ru", false)]
        public void IsEmailValid(string email, bool expected)
        {
            Assert.Equal(expected, Validation.IsEmailValid(email));
        }

        [Fact]
        public void IsEmailValidReturnsAtOnceForALongAddressWithoutADotAfterTheAt()
        {
            // The check runs on a pool thread, so a check that never ends makes the five-second
            // Wait return false instead of stalling the test run; Result is read only after the
            // task has finished.
            var check = Task.Run(() => Validation.IsEmailValid("ivan.petrov@mailserver-of-the-moscow-office-ru"));

            Assert.True(check.Wait(TimeSpan.FromSeconds(5)));
            Assert.False(check.Result);
        }
    }
}
