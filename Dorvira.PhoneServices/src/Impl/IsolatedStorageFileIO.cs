/*
 * Wraps isolated storage file access. Each public method opens the application's user store, runs
 * one action on it through Use, and then disposes the store, so no store stays open between calls.
 * Writes first create the parent directory and replace any existing file. Reads open an existing
 * file and return all of its text or bytes.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace Dorvira.PhoneServices.Impl
{
    /// <summary>
    /// Reads and writes whole files of isolated storage by relative path. Every failure is thrown
    /// as IOException.
    /// </summary>
    public class IsolatedStorageFileIO
    {
        public void Write(string path, string data)
        {
            Use(store =>
            {
                CreateDirectoryFor(store, path);
                // FileMode.Create truncates an existing file, so writing shorter data leaves no
                // old tail behind.
                using (var writer = new StreamWriter(store.OpenFile(path, FileMode.Create)))
                {
                    writer.Write(data);
                }
            });
        }

        public void Write(string path, byte[] data)
        {
            Use(store =>
            {
                CreateDirectoryFor(store, path);
                using (var stream = store.OpenFile(path, FileMode.Create))
                {
                    stream.Write(data, 0, data.Length);
                }
            });
        }

        public string Read(string path)
        {
            // Assigned inside the lambda, because Use returns nothing; if the action throws, the
            // exception leaves before this value is returned.
            string data = null;
            Use(store =>
            {
                using (var reader = new StreamReader(store.OpenFile(path, FileMode.Open)))
                {
                    data = reader.ReadToEnd();
                }
            });
            return data;
        }

        public byte[] ReadByte(string path)
        {
            byte[] data = null;
            Use(store =>
            {
                using (var stream = store.OpenFile(path, FileMode.Open))
                using (var memory = new MemoryStream())
                {
                    // Copies the whole file into memory, so the array length equals the file size.
                    stream.CopyTo(memory);
                    data = memory.ToArray();
                }
            });
            return data;
        }

        public void Delete(string path)
        {
            Use(store => store.DeleteFile(path));
        }

        /// <summary>
        /// Deletes the files of the directory; a missing directory is left as it is.
        /// </summary>
        public void Clear(string directory)
        {
            Use(store =>
            {
                if (!store.DirectoryExists(directory))
                    return;

                // GetFileNames returns bare names, so each one is joined with the directory again
                // before deletion; subdirectories and their files are left alone.
                foreach (var file in store.GetFileNames(Path.Combine(directory, "*")))
                {
                    store.DeleteFile(Path.Combine(directory, file));
                }
            });
        }

        private static void CreateDirectoryFor(IsolatedStorageFile store, string path)
        {
            // A bare file name has no directory part, so nothing needs to be created;
            // CreateDirectory also makes any missing intermediate levels.
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
                store.CreateDirectory(directory);
        }

        private static void Use(Action<IsolatedStorageFile> action)
        {
            try
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    action(store);
                }
            }
            catch (IsolatedStorageException e)
            {
                // The original exception is kept as the inner exception, so its details are not
                // lost.
                throw new IOException(e.Message, e);
            }
        }
    }
}
