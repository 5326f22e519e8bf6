/*
 * Runs a one-time migration that folds items saved across several numbered files into one storage
 * per kind, logging any failure instead of throwing. UpdateIfNeeded checks a flag in the
 * application settings, runs MergeCorruptedFiles, and then sets the flag, while ImportItems does
 * the per-kind merging.
 */
using System;
using System.Linq;
using Dorvira.AppServices.Impl;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.Domain.DTO;
using Funq;
using System.IO.IsolatedStorage;

namespace Dorvira.AppServices.Controllers
{
    public class VersionController
    {
        private readonly Container _container;
        public VersionController(Container container)
        {
            _container = container;
        }

        public void UpdateIfNeeded()
        {
            if (IsolatedStorageSettings.ApplicationSettings.Contains("corrupted_files_updated"))
                return;

            try
            {
                MergeCorruptedFiles();
            }
            catch (Exception error)
            {
                _container.Resolve<IAnalytics>().LogError(error);
            }

            // The flag is set even when the merge threw, so a failing migration is logged once and
            // not retried on later runs.
            IsolatedStorageSettings.ApplicationSettings["corrupted_files_updated"] = true;
        }

        private void MergeCorruptedFiles()
        {
            ImportItems<Ad>("Favorites");
            ImportItems<Ad>("My");
            ImportItems<AdSearchFilter>("", "StoredQueries");
        }

        private void ImportItems<T>(string oldName, string newName = null ) where T : IIdentity
        {
            var newStorage = new GenericStorage<T>(newName ?? oldName);

            using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                var files = storage.GetFileNames(oldName + ".*.data");

                // Files are read oldest first, so when one Id appears in several files, the copy
                // from the earliest-written file is the one kept.
                var fileNames = files.OrderBy(storage.GetLastWriteTime).ToList();

                foreach (var fileName in fileNames)
                {
                    // Drops the five-character ".data" suffix, so "Favorites.2.data" opens as
                    // storage "Favorites.2".
                    var currentStorage = new GenericStorage<T>(fileName.Substring(0, fileName.Length - 5));

                    foreach (var itemToAdd in currentStorage.Items.Reverse())
                    {
                        if (newStorage.Items.All(x => x.Id != itemToAdd.Id))
                            newStorage.Add(itemToAdd);
                    }

                    storage.DeleteFile(fileName);
                }
            }
        }
    }
}
