/*
 * File system helpers: create and delete steps that first check whether the path exists, recursive
 * directory copying, and listing of files or directories filtered by extension, by name or by any
 * predicate, with optional sorting. Every listing call enumerates with the wildcard "*" and then
 * filters through GetSuitableFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PrinoNo.CoreLib.Utils.DotnetOnlyBased {
    public static class PathsUtil {
        public static void CreateDirectoryIfNotExist(string path) {
            if ( !Directory.Exists(path) ) {
                Directory.CreateDirectory(path);
            }
        }

        public static void DeleteFileIfExist(string path) {
            if ( File.Exists(path) ) {
                File.Delete(path);
            }
        }

        public static void DeleteDirectoryIfExist(string path) {
            if ( Directory.Exists(path) ) {
                // Recursive, so contents are deleted as well.
                Directory.Delete(path, true);
            }
        }

        public static void CopyDirectory(
                string sourcePath,
                string destinationPath,
                bool deleteDestinationBefore = true
        ) {
            // With false, the copy merges into an existing destination and overwrites files with
            // the same name.
            if ( deleteDestinationBefore ) {
                DeleteDirectoryIfExist(destinationPath);
            }

            CreateDirectoryIfNotExist(destinationPath);

            // Each destination path comes from replacing the source text in the full path, so
            // "C:/a" to "C:/b" turns "C:/a/x/y.txt" into "C:/b/x/y.txt"; every occurrence of that
            // text is replaced.
            var directories = Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories);
            var files = Directory.GetFiles(sourcePath, "*", SearchOption.AllDirectories);

            // Folders are created before files so each copy's target folder exists, and empty
            // source folders are copied too.
            Array.ForEach(directories,
                    d => CreateDirectoryIfNotExist(d.Replace(sourcePath, destinationPath)));
            Array.ForEach(files,
                    f => File.Copy(f, f.Replace(sourcePath, destinationPath), true));
        }

        public static List<string> GetFilesWithExtensions(
                string path,
                SearchOption searchOption,
                bool toSort,
                params string[] extensions
        ) => GetSuitableFiles(path, searchOption, toSort, f => HasAnyOfExtensions(f, extensions));

        public static List<string> GetDirectoriesWithNames(
                string path,
                SearchOption searchOption,
                bool toSort,
                params string[] names
        ) => GetSuitableDirectories(path, searchOption, toSort, d => HasAnyOfNames(d, names));

        public static List<string> GetSuitableFiles(
                string path,
                SearchOption searchOption,
                bool toSort,
                Predicate<string> isSuitable
        ) => GetSuitableFrom(Directory.GetFiles(path, "*", searchOption), toSort, isSuitable);

        public static List<string> GetSuitableDirectories(
                string path,
                SearchOption searchOption,
                bool toSort,
                Predicate<string> isSuitable
        ) => GetSuitableFrom(Directory.GetDirectories(path, "*", searchOption), toSort, isSuitable);

        /// <summary>
        /// Extensions must include the dot and match without regard to case: "Img.PNG" matches
        /// ".png" but not "png". An empty extensions array matches nothing.
        /// </summary>
        public static bool HasAnyOfExtensions(string path, params string[] extensions) {
            var pathExtension = Path.GetExtension(path) ?? string.Empty;
            return Array.Exists(extensions, e => e.Equals(pathExtension, StringComparison.OrdinalIgnoreCase));
        }

        public static bool HasAnyOfNames(string path, params string[] names) {
            // For a directory path this is the last segment; a path ending in a separator gives an
            // empty name.
            var pathName = Path.GetFileName(path) ?? string.Empty;
            return Array.Exists(names, e => e.Equals(pathName, StringComparison.OrdinalIgnoreCase));
        }

        private static List<string> GetSuitableFrom(
                string[] paths,
                bool toSort,
                Predicate<string> isSuitable
        ) {
            var foundPaths = new List<string>(Array.FindAll(paths, isSuitable));

            if ( toSort ) {
                // Uses the default string comparer, so "file10" sorts before "file2";
                // SortUtil.CompareAlphanumeric orders those two by number.
                foundPaths.Sort();
            }

            return foundPaths;
        }
    }
}
