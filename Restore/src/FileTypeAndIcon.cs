using System;
using System.Collections;
using System.Drawing;
using System.IO;

using Microsoft.Win32;

namespace FileTypeAndIcon
{
    /// <summary>
    /// The file types registered on this computer and their icons.
    /// </summary>
    public static class RegisteredFileType
    {
        /// <summary>
        /// Maps each registered ".ext" to its icon's location ("file" or "file,index"), read from
        /// the registered file types.
        /// </summary>
        public static Hashtable GetFileTypeAndIcon()
        {
            var iconsInfo = new Hashtable();
            try
            {
                foreach (var name in Registry.ClassesRoot.GetSubKeyNames())
                {
                    if (!name.StartsWith(".")) continue;
                    using (var extension = Registry.ClassesRoot.OpenSubKey(name))
                    {
                        var fileType = extension == null ? null : extension.GetValue("") as string;
                        if (string.IsNullOrEmpty(fileType)) continue;
                        using (var icon = Registry.ClassesRoot.OpenSubKey(fileType + "\\DefaultIcon"))
                        {
                            var location = icon == null ? null : icon.GetValue("") as string;
                            if (!string.IsNullOrEmpty(location)) iconsInfo[name.ToLower()] = location;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // no registry to read: no file type has an icon
            }
            return iconsInfo;
        }

        /// <summary>
        /// The icon at a location from GetFileTypeAndIcon; an icon file is read as it is, any other
        /// file gives its associated icon. Null when there is none.
        /// </summary>
        public static Icon ExtractIconFromFile(string fileAndParam, bool isLarge)
        {
            var file = fileAndParam.Split(',')[0].Trim('"', ' ');
            try
            {
                if (!File.Exists(file)) return null;
                var size = isLarge ? new Size(32, 32) : new Size(16, 16);
                return file.EndsWith(".ico", StringComparison.OrdinalIgnoreCase) ? new Icon(file, size) : Icon.ExtractAssociatedIcon(file);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
