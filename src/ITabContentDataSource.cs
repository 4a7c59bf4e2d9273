/// <summary>
/// Supplies a tab count, contexts for each tab, and a LazySection for the selected tab on a
/// navigation stack, with a hook before the next section is pushed.
/// </summary>
public interface ITabContentDataSource
{
    int GetTabCount();
    ITabContext GetInitializationContext(int startingTabIndex);
    ITabContext GetTabContext(int tabIndex);
    LazySection GetTabContent(StackPageNavigationManager stack, int selectedTab);
    void WillPushNext(LazySection next);
}
