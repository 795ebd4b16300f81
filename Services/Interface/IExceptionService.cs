using System;

namespace LanraFen.Services.Interface
{
    /// <summary>
    /// Reports handled exceptions; each caller passes its own error code.
    /// </summary>
    public interface IExceptionService
    {
        void HandleException(Exception ex, int code);
        void LogError(Exception ex, int code, string message);
    }
}
