// Stand-in for the Vungle SDK's AdFinishedEventArgs (global namespace): how a played ad ended.
public class AdFinishedEventArgs
{
    public AdFinishedEventArgs(bool isCompletedView)
    {
        IsCompletedView = isCompletedView;
    }

    public bool IsCompletedView { get; private set; }
}
