using System.Text;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Receives the result of a DORDADEXAsyncRequest, on a thread-pool thread.
    /// </summary>
    public interface DORDADEXAsyncRequestCallback
    {
        void onRequestFinished(bool success, bool forceCheck, int requestID, StringBuilder data);
    }
}
