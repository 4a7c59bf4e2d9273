/*
 * End-of-chapter screen for the king-of-pirates mission, where player and BlackBeard votes are
 * entered into two stepper slots. On confirm, the votes become fame for each side and the
 * background shows voter groups for the new fame. On the last chapter, difficulty bonuses decide
 * win or loss before fame and votes are cleared. Fame lives in the session and grows across
 * chapters until that reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomTheKingOfPiratesEndChapter : ABMissionScreen {

    public bool PositiveResult { get; private set; }

    public RectTransform inputSlotRef;

    public RectTransform contents;
    public InputConfiguration[] inputsConfigs;

    InputSlotGraphic[] inputs;

    public int TotalScore { get; private set; }

    protected override void PopulateUI() {
        // Assumes at least two configs. The first two are forced to a range of 0 to 21 with
        // default 0, matching slot 0 for player votes and slot 1 for BlackBeard votes in
        // OnConfirm.
        inputs = new InputSlotGraphic[inputsConfigs.Length];

        //set min and max for the inputs
        inputsConfigs[0].valueBounds.min = 0;
        inputsConfigs[1].valueBounds.min = 0;
        inputsConfigs[0].defValue = 0;
        inputsConfigs[1].defValue = 0;
        inputsConfigs[0].valueBounds.max = 21;
        inputsConfigs[1].valueBounds.max = 21;
        for ( int i = 0; i < inputsConfigs.Length; i++ ) {
            RectTransform inputSlotInstance = Instantiate(inputSlotRef);
            inputSlotInstance.SetParent(contents);
            inputSlotInstance.localScale = Vector3.one;
            inputSlotInstance.localPosition = new Vector3(0.0f, 0, 0);

            InputSlotGraphic iSlot = inputSlotInstance.GetComponent<InputSlotGraphic>();
            iSlot.Load(inputsConfigs[i], false);
            iSlot.inputDescriptiveImage.sprite = DataLayer.GraphicResources.GetSprite_KingOfPirates(i);
            inputs[i] = iSlot;
        }

        // Shows the voters earned in earlier chapters before any new votes are entered.
        SendBackGroundInfo();
    }

    void SendBackGroundInfo() {

        // Each side lights voter groups 0, 1 and 2 once its fame passes 3, 6 and 9, so fame 7
        // lights groups 0 and 1. This method only activates groups and never turns any off.
        if ( DataLayer.Session.TheKingOfPirates.PlayerFame > 3 ) {
            (stackManager.SharedGraphic.customBackground as MissionPirateKing).ActivateVoters(true, 0);
        }
        if ( DataLayer.Session.TheKingOfPirates.PlayerFame > 6 ) {
            (stackManager.SharedGraphic.customBackground as MissionPirateKing).ActivateVoters(true, 1);
        }
        if ( DataLayer.Session.TheKingOfPirates.PlayerFame > 9 ) {
            (stackManager.SharedGraphic.customBackground as MissionPirateKing).ActivateVoters(true, 2);
        }
        if ( DataLayer.Session.TheKingOfPirates.BlackBeardFame > 3 ) {
            (stackManager.SharedGraphic.customBackground as MissionPirateKing).ActivateVoters(false, 0);
        }
        if ( DataLayer.Session.TheKingOfPirates.BlackBeardFame > 6 ) {
            (stackManager.SharedGraphic.customBackground as MissionPirateKing).ActivateVoters(false, 1);
        }
        if ( DataLayer.Session.TheKingOfPirates.BlackBeardFame > 9 ) {
            (stackManager.SharedGraphic.customBackground as MissionPirateKing).ActivateVoters(false, 2);
        }
    }

    void CalculateBlackBeardScore() {
        int offset = 0;
        int _tempOffset = 0;

        // Offset runs 0, 1, 3, 6, 10, 15, and each threshold the votes exceed adds one fame, six
        // at most. Example: 7 votes pass 0, 1, 3 and 6 but not 10, adding 4. The 21-vote maximum
        // adds 6, and zero votes add nothing.
        do {    //the while cicle should iterate from 0 to 6 ONLY, if not then we have failed or the script is not workingS
            offset += _tempOffset;
            if ( DataLayer.Session.TheKingOfPirates.BlackBeardVotes > offset ) {
                DataLayer.Session.TheKingOfPirates.BlackBeardFame += 1;
            } else {
                break;
            }

            _tempOffset++;
        } while ( _tempOffset < 6 );
    }

    void CalculatePlayerScore() {
        int offset = 0;
        int _tempOffset = 0;

        // Uses the same triangular thresholds as BlackBeard's, applied to the players' votes.
        do {    //the while cicle should iterate from 0 to 6 ONLY, if not then we have failed or the script is not workingS
            offset += _tempOffset;
            if ( DataLayer.Session.TheKingOfPirates.PlayersVotes > offset ) {
                DataLayer.Session.TheKingOfPirates.PlayerFame += 1;
            } else {
                break;
            }

            _tempOffset++;
        } while ( _tempOffset < 6 );
    }

    void CalculateBonusScore() {
        // Whoever has more votes gets two extra fame; a tie gives neither side anything.
        if ( DataLayer.Session.TheKingOfPirates.BlackBeardVotes < DataLayer.Session.TheKingOfPirates.PlayersVotes ) {
            DataLayer.Session.TheKingOfPirates.PlayerFame += 2;
        } else if ( DataLayer.Session.TheKingOfPirates.BlackBeardVotes > DataLayer.Session.TheKingOfPirates.PlayersVotes ) {
            DataLayer.Session.TheKingOfPirates.BlackBeardFame += 2;
        }
    }

    public void OnConfirm() {
        DataLayer.Session.TheKingOfPirates.PlayersVotes = inputs[0].InputValue;
        DataLayer.Session.TheKingOfPirates.BlackBeardVotes = inputs[1].InputValue;

        // Fame is added on top of the previous chapters' totals before the background is refreshed
        // below.
        CalculateBlackBeardScore();
        CalculatePlayerScore();
        CalculateBonusScore();

        SendBackGroundInfo();

        // It is the last chapter when the next chapter index would reach the chapter count for
        // this difficulty; earlier chapters always count as positive.
        bool isLastChapter = (DataLayer.Session.CurrentChapter + 1) >= MissionData.chapters[DataLayer.Instance.Difficulty].list.Length;
        PositiveResult = !isLastChapter;
        if ( isLastChapter ) {
            // Easy grants the players three fame, hard grants BlackBeard three, and medium grants
            // neither. These bonuses come after the background refresh, so they light no voters.
            if ( DataLayer.Instance.Difficulty == DifficultyManager.EASY ) {
                DataLayer.Session.TheKingOfPirates.PlayerFame += 3;
            } else if ( DataLayer.Instance.Difficulty == DifficultyManager.HARD ) {
                DataLayer.Session.TheKingOfPirates.BlackBeardFame += 3;
            }
            // A fame tie is a loss: player 9 against BlackBeard 9 gives false and a TotalScore of
            // 0. Both values are taken before fame and votes are cleared below, so later play
            // starts from zero.
            PositiveResult = DataLayer.Session.TheKingOfPirates.PlayerFame > DataLayer.Session.TheKingOfPirates.BlackBeardFame;
            TotalScore = DataLayer.Session.TheKingOfPirates.PlayerFame - DataLayer.Session.TheKingOfPirates.BlackBeardFame;
            //reset the fame and set to last animation
            DataLayer.Session.TheKingOfPirates.PlayerFame = 0;
            DataLayer.Session.TheKingOfPirates.BlackBeardFame = 0;
            DataLayer.Session.TheKingOfPirates.PlayersVotes = 0;
            DataLayer.Session.TheKingOfPirates.BlackBeardVotes = 0;
            if ( PositiveResult ) {
                stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.MissionEnd);
            } else {
                stackManager.SharedGraphic.SetAnimatorStateToScreen(ABGameplaySharedGraphic.AnimatorScreen.Sinked);
            }
        }

        PushNextScreen();
    }
}
