/*
 * Binds the "DorviraApi" collection name to one shared DorviraApiFixture.
 */
using Xunit;

namespace Dorvira.Tests.DataProvider
{
    [CollectionDefinition("DorviraApi")]
    public class DorviraApiCollection : ICollectionFixture<DorviraApiFixture>
    {
    }
}
