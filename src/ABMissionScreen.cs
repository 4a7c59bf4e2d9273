/// <summary>
/// Base for gameplay mission screens. It fills its UI through PopulateUI only when MissionData is
/// set. Pushing the next screen asks GameplayFlow for its reference. If the new instance is also a
/// mission screen, it receives the same MissionData and GameplayFlow. The flow is then notified,
/// and the instance is initialized last.
/// </summary>
public class ABMissionScreen : BasicUIScreen
{
    public MissionData MissionData { get; set; }

    public ABGameplayFSM GameplayFlow { get; set; }

    public override void InitializeSection(params UnityEngine.GameObject[] initializationData)
    {
        if (MissionData != null)
        {
            PopulateUI();
        }
    }

    protected virtual void PopulateUI()
    {

    }

    public override void PushNextScreen()
    {
        nextScreen = GameplayFlow.GetNextScreenRef();
        base.PushNextScreen();
    }

    protected override void WillPushNextScreenInstance(LazySection nextScreenInstance)
    {
        if (nextScreenInstance is ABMissionScreen)
        {
            ABMissionScreen instance = nextScreenInstance as ABMissionScreen;
            instance.MissionData = MissionData;
            instance.GameplayFlow = GameplayFlow;
        }

        if (GameplayFlow != null)
        {
            GameplayFlow.NextScreenPushed(nextScreenInstance);
        }

        nextScreenInstance.InitializeSection();
    }
}
