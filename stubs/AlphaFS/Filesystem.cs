// Replacement for AlphaFS (Alphaleonis.Win32.Filesystem): the served package calls Windows' kernel32,
// which Mono on Linux lacks. It has only the members the Restore program calls, and hands them on to
// System.IO.
using System.Collections.Generic;
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
    public static class File
    {
        public static bool Exists(string path)
        {
            return System.IO.File.Exists(path);
        }

        /// <summary>Deletes the file; with ignoreReadOnly a read-only file is deleted too.</summary>
        public static void Delete(string path, bool ignoreReadOnly)
        {
            if (ignoreReadOnly && System.IO.File.Exists(path))
                System.IO.File.SetAttributes(path, System.IO.File.GetAttributes(path) & ~FileAttributes.ReadOnly);
            System.IO.File.Delete(path);
        }

        public static void Move(string sourcePath, string destinationPath)
        {
            System.IO.File.Move(sourcePath, destinationPath);
        }

        public static string[] ReadAllLines(string path)
        {
            return System.IO.File.ReadAllLines(path);
        }

        public static FileAttributes GetAttributes(string path)
        {
            return System.IO.File.GetAttributes(path);
        }

        public static void SetAttributes(string path, FileAttributes fileAttributes)
        {
            System.IO.File.SetAttributes(path, fileAttributes);
        }
    }

    public static class Directory
    {
        public static bool Exists(string path)
        {
            return System.IO.Directory.Exists(path);
        }

        public static DirectoryInfo CreateDirectory(string path)
        {
            return System.IO.Directory.CreateDirectory(path);
        }

        public static IEnumerable<string> EnumerateFiles(string path, string searchPattern)
        {
            return System.IO.Directory.EnumerateFiles(path, searchPattern);
        }
    }

    public static class Path
    {
        /// <summary>
        /// Built from the host's separator, so it is "/" on Linux under Mono, unlike AlphaFS, which
        /// gives a backslash on Windows.
        /// </summary>
        public static readonly string DirectorySeparator = System.IO.Path.DirectorySeparatorChar.ToString();

        public static string Combine(string path1, string path2)
        {
            return System.IO.Path.Combine(path1, path2);
        }

        public static string GetDirectoryName(string path)
        {
            return System.IO.Path.GetDirectoryName(path);
        }

        public static string GetExtension(string path)
        {
            return System.IO.Path.GetExtension(path);
        }

        public static string GetFileName(string path)
        {
            return System.IO.Path.GetFileName(path);
        }

        public static string GetFileNameWithoutExtension(string path)
        {
            return System.IO.Path.GetFileNameWithoutExtension(path);
        }

        public static string GetFullPath(string path)
        {
            return System.IO.Path.GetFullPath(path);
        }

        public static string GetTempPath()
        {
            return System.IO.Path.GetTempPath();
        }
    }
}
