using System;
using System.IO;

using Backup.Settings;

namespace Backup.Example
{
    /// <summary>
    /// Drives BackupManager the way a backup client does: the paths go into the settings file,
    /// then one backup run or one rebuild.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 7 || (args[5] != "backup" && args[5] != "patch"))
            {
                Console.WriteLine("usage: BackupExample SETTINGS CHECKSUMS ORIGINAL NEWFILE BACKUPFOLDER backup PATCHNAME");
                Console.WriteLine("       BackupExample SETTINGS CHECKSUMS ORIGINAL NEWFILE BACKUPFOLDER patch OUT");
                return 2;
            }

            var backupManager = new BackupManager(new BackupSettings(args[0], args[1]));
            var config = backupManager.ConfigSettings;
            config.OriginalFile = args[2];
            config.NewFile = args[3];
            config.BackupFolder = args[4];

            if (args[5] == "backup") config.prtfilename = Path.Combine(args[4], args[6]);
            backupManager.SaveConfigSettings();

            if (args[5] == "patch")
            {
                backupManager.Patch(args[6]);
                Console.WriteLine("Rebuilt " + args[6]);
                return 0;
            }
            Directory.CreateDirectory(args[4]);
            Console.WriteLine(backupManager.Backup());
            return 0;
        }
    }
}
