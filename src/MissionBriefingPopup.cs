/*
 * Mission briefing popup. PopulateUI fills the title, index, art, estimated duration, round count
 * and best record from the briefing data and the stored selections. The player-count and
 * difficulty setters then refresh the duration from the same data. Difficulty also swaps the
 * record shown, because records are kept per mission and per difficulty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MissionBriefingPopup : GenericPopup {

    public TextMeshProUGUI durationLabel;
    public TextMeshProUGUI roundsNumLabel;

    public Image islandImage;
    public Image thumbImage;
    public Image circleImage;
    public Image circleImage2;

    public int missionIndex;

    int selectedDifficulty;
    int selectedPlayerNum;

    MissionBriefingData data;

    public int DurationInSeconds {
        set {
            if ( durationLabel != null ) {
                // Example: 125 seconds gives mins 2 and a remainder of 5, formatted as 02:05
                // inside the localized estimate.
                int mins = value / 60;
                durationLabel.text = string.Format ( LocalizationManager.LocalizedString("MSN_DURATION_ESTIMATE"), 
                    string.Format("{0:D2}:{1:D2}", mins, value - mins*60) );
            }
        }
    }

    public int RoundsNum {
        set {
            if ( roundsNumLabel != null ) {
                roundsNumLabel.text = string.Format( LocalizationManager.LocalizedString("MSN_TOT_ROUNDS"), value);
            }
        }
    }

    public int MissionIndex {
        get {
            return missionIndex;
        }
        set {
            missionIndex = value;

            // The message shows the one-based mission number, while the images are looked up by
            // the zero-based index.
            Message = string.Format( LocalizationManager.LocalizedString("MSN_INDEX"), value + 1);
            islandImage.sprite = DataLayer.GraphicResources.GetSprite_Island(value);
            thumbImage.sprite = DataLayer.GraphicResources.GetSprite_MissionThumb(value);
            circleImage2.sprite = DataLayer.GraphicResources.GetSprite_MissionLoading(value);
        }
    }

    public void PopulateUI(MissionBriefingData briefData) {

        selectedDifficulty = DataLayer.Instance.Difficulty;
        selectedPlayerNum  = DataLayer.Instance.PlayerCount;

        data = briefData;
        Debug.Log(" briefData.title = " + briefData.title );
        Title = LocalizationManager.LocalizedString(briefData.title);
        // Must come before UpdateRecord, which reads MissionIndex to find the record slot.
        MissionIndex = briefData.missionIndex;

        DurationInSeconds = data.GetDuration(selectedDifficulty, selectedPlayerNum);

        RoundsNum = data.roundsNum;
        UpdateRecord(selectedDifficulty);

        circleImage2.rectTransform.anchoredPosition = new Vector2(DataLayer.GraphicResources.MoveAnimationAnchoredPos(154,0),circleImage2.rectTransform.anchoredPosition.y);
    }

    public void SetPlayersNumber(int nPlayer)
    {
        // Player count is also written to the shared data layer, whereas SetDifficulty keeps its
        // choice only in this popup.
        DataLayer.Instance.PlayerCount = nPlayer;
        this.selectedPlayerNum = nPlayer;
        DurationInSeconds = data.GetDuration(selectedDifficulty, selectedPlayerNum);
    }

    public void SetDifficulty(int difficulty)
    {
        this.selectedDifficulty = difficulty;
        DurationInSeconds = data.GetDuration(selectedDifficulty, selectedPlayerNum);
        UpdateRecord(difficulty);
    }

    public GameObject[] recordStars;
    public GameObject ribbon;
    public GameObject noRecordLabel;

    public void UpdateRecord(int difficulty)
    {

        // Records are a flat list with three slots per mission, one per difficulty, so mission 2
        // on difficulty 2 reads slot 8. Zero means no record; any other value is the star count.
        if(DataLayer.Campaign.currentCampaign.records[this.MissionIndex * 3 + difficulty] == 0)
        {
            noRecordLabel.SetActive(true);
            ribbon.SetActive(false);
        }
        else
        {
            ribbon.SetActive(true);
            noRecordLabel.SetActive(false);
            for(int i = 0; i < 3; i++)
            {
                recordStars[i].SetActive(false);
            }
            // All stars are hidden first so that a lower record shown after a higher one leaves no
            // extras lit; values above three still light only three.
            for(int i = 0; i < 3; i++)
            {
                if(i < DataLayer.Campaign.currentCampaign.records[this.MissionIndex * 3 + difficulty])
                    recordStars[i].SetActive(true);
            }
        }
    }

    public void OnOuterBackgroundTap() {
        OnWillClose();
        Dispose();
    }
}
