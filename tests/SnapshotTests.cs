/*
 * Runs the ConsoleApplication1 entry point with console output captured, and checks that it
 * printed each snapshot step name in order, one per line.
 */
using System;
using System.IO;
using System.Reflection;

using Xunit;

namespace Tests
{
    public class SnapshotTests
    {
        [Fact]
        public void MainPrintsEveryStepAndDeletesTheSnapshotSet()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // Passing null as the argument array fits only an entry point declared without
                // parameters.
                Assembly.Load("ConsoleApplication1").EntryPoint.Invoke(null, null);
            }
            finally
            {
                // Restoring in finally keeps a throwing entry point from leaving later output in
                // the captured writer.
                Console.SetOut(console);
            }

            // an error would print its message and end before "Dispose"
            Assert.Equal(new[] { "InitializeForBackup", "SetBackupState", "GatherWriterMetadata", "StartSnapshotSet", "AddToSnapshotSet",
                "PrepareForBackup", "GatherWriterStatus", "ParseWriterStatus", "DoSnapshotSet", "DeleteSnapshotSet", "Dispose" },
                output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
