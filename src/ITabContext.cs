/// <summary>
/// Marker type for the context objects a tab data source returns.
/// </summary>
public interface ITabContext
{
}
