/// <summary>
/// Callback pair that reports whether an operation succeeded or failed.
/// </summary>
public interface INotificationCallback
{
    void SuccessfulCallback();

    void FailedCallback();
}
