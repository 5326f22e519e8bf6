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
    }
}
