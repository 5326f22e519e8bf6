/*
 * Tests the isolated-storage repository and the file helper against the application's user store.
 * Each test uses a GUID-based name, so files from other runs cannot collide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using Dorvira.PhoneServices.Impl;
using Xunit;

namespace Dorvira.Tests.PhoneServices
{
    /// <summary>
    /// Because these tests belong to the DorviraApi collection, xUnit does not run them in parallel
    /// with other tests in that collection.
    /// </summary>
    [Collection("DorviraApi")]
    public class IsolatedStorageTests
    {
        [DataContract]
        public class Item
        {
            [DataMember]
            public string Name { get; set; }
        }

        [DataContract]
        public class SpecialItem : Item
        {
            [DataMember]
            public int Level { get; set; }
        }

        [Fact]
        public void RepositoryRoundTripsSubtypesAndReadsBrokenOrMissingFileAsNothing()
        {
            var prefix = "Test" + Guid.NewGuid().ToString("N");
            var repository = new IsolatedStorageRepository<List<Item>> {FileNamePrefix = prefix};
            // SpecialItem is registered as a known type on both the writer and the reader, so the
            // subtype comes back with Level set.
            repository.KnownTypes.Add(typeof(SpecialItem));

            repository.Store(new List<Item> {new Item {Name = "a"}, new SpecialItem {Name = "b", Level = 2}});
            var back = new IsolatedStorageRepository<List<Item>> {FileNamePrefix = prefix};
            back.KnownTypes.Add(typeof(SpecialItem));
            var items = back.Retrieve();

            Assert.Equal(new[] {"a", "b"}, items.ConvertAll(i => i.Name));
            Assert.Equal(2, Assert.IsType<SpecialItem>(items[1]).Level);

            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.OpenFile(prefix + "_List-Item.xml", FileMode.Create)))
            {
                writer.Write("<broken");
            }
            Assert.Null(back.Retrieve());
            back.Clean();
            Assert.Null(back.Retrieve());
        }

        [Fact]
        public void FileIOWritesIntoNewDirectoriesAndReportsMissingFilesAsIOException()
        {
            var io = new IsolatedStorageFileIO();
            var directory = "Test" + Guid.NewGuid().ToString("N");
            var path = Path.Combine(directory, "f");

            io.Write(path, "данные");
            Assert.Equal("данные", io.Read(path));
            io.Clear(directory);

            // ThrowsAny accepts IOException or any subclass, so the exact exception type for a
            // missing file is left open.
            Assert.ThrowsAny<IOException>(() => io.Read(path));
        }
    }
}
