/// <summary>
/// Declares how a handler prepares an event sequence from window sizes, displays events on a timer
/// screen, and reports whether more remain and when.
/// </summary>
public interface IMissionEventsHandler
{
    void PrepareEvents(int eventsFullWindow, int eventsWindowOpening, EventsSequence sequence);

    bool DisplayEvents(int currentCount, ABTimerScreen eventsRoot);
    bool HasMoreEvents();
    int NextEventTiming();
}
