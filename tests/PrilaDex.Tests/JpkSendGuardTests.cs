using System;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>004's guard before a JPK report goes to the gateway: a send still running is refused, one stuck over an hour is released.</summary>
    public class JpkSendGuardTests
    {
        [Fact]
        public void RecentSendIsRefusedAndStuckSendIsReleased()
        {
            var running = new JpkReport { IsSending = true, LastTrySentDate = DateTime.Now.AddMinutes(-5) };
            Exception refused = Assert.ThrowsAny<Exception>(() => SendWithEpuapJpkReportExecutor.VeryfyJpkReport(running));
            Assert.Contains("w trakcie wysyłania", refused.Message);

            var stuck = new JpkReport { IsSending = true, LastTrySentDate = DateTime.Now.AddHours(-2) };
            SendWithEpuapJpkReportExecutor.VeryfyJpkReport(stuck);
            Assert.False(stuck.IsSending);
            Assert.True(stuck.IsUnsend);
            Assert.Equal("Wysyłanie raportu JPK zostało przerwane", stuck.ErrorDescription);
        }
    }
}
