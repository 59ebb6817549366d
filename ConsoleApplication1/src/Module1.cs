/*
 * Runs one Volume Shadow Copy backup of the C: volume through AlphaVSS, printing each step's name
 * before calling it, and then deletes the snapshot it made. Calls go in sequence on one backup
 * components object: initialize, set state, gather metadata, start and fill a set, prepare, check
 * writers, snapshot, delete. Any exception prints its message and aborts the backup.
 */
using System;
using Alphaleonis.Win32.Vss;

namespace ConsoleApplication1
{
    static class Module1
    {
        [STAThread]
        public static void Main()
        {
            IVssImplementation vssImplementation = VssUtils.LoadImplementation();

            IVssBackupComponents backupComponents = vssImplementation.CreateVssBackupComponents();

            try
            {
                Console.WriteLine("InitializeForBackup");
                // A null document starts a new backup rather than restoring a saved backup state.
                backupComponents.InitializeForBackup(null);

                Console.WriteLine("SetBackupState");
                // Requests component selection, bootable system state and a full backup type,
                // without partial file support.
                backupComponents.SetBackupState(true, true, VssBackupType.Full, false);

                Console.WriteLine("GatherWriterMetadata");
                backupComponents.GatherWriterMetadata();

                Console.WriteLine("StartSnapshotSet");
                // The set id is kept so that the same set can be deleted after the snapshot is
                // taken.
                Guid snapshotSetId = backupComponents.StartSnapshotSet();

                Console.WriteLine("AddToSnapshotSet");
                // Adds the C: volume with Guid.Empty as the provider, which lets VSS pick the
                // provider; the returned snapshot id is not needed.
                backupComponents.AddToSnapshotSet("c:\\", Guid.Empty);

                Console.WriteLine("PrepareForBackup");
                backupComponents.PrepareForBackup();

                Console.WriteLine("GatherWriterStatus");
                backupComponents.GatherWriterStatus();

                Console.WriteLine("ParseWriterStatus");
                // WriterStatus holds the results of the preceding GatherWriterStatus call; only
                // the writer names are printed.
                foreach (VssWriterStatusInfo writerStatus in backupComponents.WriterStatus) {
                    Console.WriteLine(" - " + writerStatus.Name);
                }

                Console.WriteLine("DoSnapshotSet");
                backupComponents.DoSnapshotSet();

                Console.WriteLine("DeleteSnapshotSet");
                // The true argument forces deletion.
                backupComponents.DeleteSnapshotSet(snapshotSetId, true);

                Console.WriteLine("Dispose");
                backupComponents.Dispose();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // AbortBackup runs on a failure at any step, including before InitializeForBackup
                // has completed; the components are disposed even if it throws.
                try
                {
                    backupComponents.AbortBackup();
                }
                finally
                {
                    backupComponents.Dispose();
                }
            }
        }
    }
}
