/*
 * Describes a session idle timer that exposes its duration, expiration time and active state.
 * StartTimer takes a CancellationToken so the caller can cancel a running timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZenleFen.Helpers.IdleTimer
{
    public interface IIdleTimer
    {
        TimeSpan SessionDuration { get; }
        DateTime SessionExpirationTime { get; }
        bool IsSessionActive { get; }
        Task StartTimer(CancellationToken token);
        void ResetTimer();
        void StopTimer();
    }
}
