/*
 * Holds one archived backup as the worker lists it: its service identifier, file name, creation
 * date and state.
 */
using System;

namespace PrilaDex.BackupOnline.Service
{
    public struct OnlineBackupItem
    {
        public Guid Identifier { get; set; }
        public string BackupName { get; set; }
        public DateTime PublishDate { get; set; }
        public OnlineBackupItemState Status { get; set; }
    }
}
