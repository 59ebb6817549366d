// Stand-in for AlphaVSS (Alphaleonis.Win32.Vss): the Volume Shadow Copy service is a Windows service
// these machines lack. It keeps the snapshot set it is asked for and refuses calls made out of order;
// it takes no shadow copy and, with no VSS service to ask, reports no writers.
using System;
using System.Collections.Generic;

namespace Alphaleonis.Win32.Vss
{
    public enum VssBackupType
    {
        Full
    }

    public class VssWriterStatusInfo
    {
        public string Name { get; internal set; }
    }

    public interface IVssImplementation
    {
        IVssBackupComponents CreateVssBackupComponents();
    }

    public interface IVssBackupComponents : IDisposable
    {
        IList<VssWriterStatusInfo> WriterStatus { get; }
        void InitializeForBackup(string xml);
        void SetBackupState(bool selectComponents, bool backupBootableSystemState, VssBackupType backupType, bool partialFileSupport);
        void GatherWriterMetadata();
        Guid StartSnapshotSet();
        Guid AddToSnapshotSet(string volumeName, Guid providerId);
        void PrepareForBackup();
        void GatherWriterStatus();
        void DoSnapshotSet();
        void DeleteSnapshotSet(Guid snapshotSetId, bool forceDelete);
        void AbortBackup();
    }

    public static class VssUtils
    {
        public static IVssImplementation LoadImplementation()
        {
            return new VssImplementation();
        }
    }

    internal sealed class VssImplementation : IVssImplementation
    {
        public IVssBackupComponents CreateVssBackupComponents()
        {
            return new VssBackupComponents();
        }
    }

    internal sealed class VssBackupComponents : IVssBackupComponents
    {
        private enum Step { None, Initialized, StateSet, MetadataGathered, SetStarted, Prepared, StatusGathered, SnapshotTaken, Deleted }

        private readonly List<VssWriterStatusInfo> _writerStatus = new List<VssWriterStatusInfo>();
        private readonly Dictionary<Guid, string> _volumes = new Dictionary<Guid, string>();
        private Step _step;
        private Guid _snapshotSetId;
        private bool _disposed;

        public IList<VssWriterStatusInfo> WriterStatus
        {
            get { return _writerStatus.AsReadOnly(); }
        }

        /// <summary>Moves from one step to the next, refusing a call made at any other step.</summary>
        private void Advance(Step from, Step to, string call)
        {
            if (_disposed) throw new ObjectDisposedException("IVssBackupComponents");
            if (_step != from) throw new InvalidOperationException(call + " was called out of order.");
            _step = to;
        }

        public void InitializeForBackup(string xml)
        {
            Advance(Step.None, Step.Initialized, "InitializeForBackup");
        }

        public void SetBackupState(bool selectComponents, bool backupBootableSystemState, VssBackupType backupType, bool partialFileSupport)
        {
            Advance(Step.Initialized, Step.StateSet, "SetBackupState");
        }

        public void GatherWriterMetadata()
        {
            Advance(Step.StateSet, Step.MetadataGathered, "GatherWriterMetadata");
        }

        public Guid StartSnapshotSet()
        {
            Advance(Step.MetadataGathered, Step.SetStarted, "StartSnapshotSet");
            _snapshotSetId = Guid.NewGuid();
            return _snapshotSetId;
        }

        public Guid AddToSnapshotSet(string volumeName, Guid providerId)
        {
            // providerId is ignored here and the returned id is random; in AlphaVSS the provider
            // id picks the shadow copy provider, Guid.Empty letting the system choose.
            Advance(Step.SetStarted, Step.SetStarted, "AddToSnapshotSet");
            if (_volumes.ContainsValue(volumeName)) throw new ArgumentException("The volume is already in the snapshot set.", "volumeName");
            var snapshotId = Guid.NewGuid();
            _volumes.Add(snapshotId, volumeName);
            return snapshotId;
        }

        public void PrepareForBackup()
        {
            if (_volumes.Count == 0) throw new InvalidOperationException("The snapshot set holds no volume.");
            Advance(Step.SetStarted, Step.Prepared, "PrepareForBackup");
        }

        public void GatherWriterStatus()
        {
            Advance(Step.Prepared, Step.StatusGathered, "GatherWriterStatus");
        }

        public void DoSnapshotSet()
        {
            Advance(Step.StatusGathered, Step.SnapshotTaken, "DoSnapshotSet");
        }

        public void DeleteSnapshotSet(Guid snapshotSetId, bool forceDelete)
        {
            if (snapshotSetId != _snapshotSetId) throw new ArgumentException("No snapshot set has the id " + snapshotSetId + ".", "snapshotSetId");
            Advance(Step.SnapshotTaken, Step.Deleted, "DeleteSnapshotSet");
            _volumes.Clear();
        }

        public void AbortBackup()
        {
            _volumes.Clear();
            _step = Step.None;
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
