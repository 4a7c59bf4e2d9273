/*
 * Board setup tab that shows the northern surrounding card and builds one card column per card
 * configuration of the current chapter. It also steps through three parrot help pages. stillToSee
 * holds pages 1 and 2, and the next tab button becomes interactable only after both have been
 * displayed. PopulateUI creates stillToSee, so it must run before OnIsShown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MissionTab_BoardSetup : ABMissionScreen
{
    [Header("Ship front")]
    public CardGraphic northenSurroundingGraphic;

    [Header("Round deck - Prefab refs")]
    public RectTransform cardRef;
    public RectTransform columnRef;

    [Header("Round deck")]
    public RectTransform cardListContentArea;
    public ScrollRect scroll;

    [Header("Board setup")]
    public RectTransform boardSetupRoot;
    public TextMeshProUGUI parrotHelpLabel;

    [HideInInspector]
    public Button nextTabButton;

    int displayedHelp = 0;
    int currentChapter;
    HashSet<int> stillToSee;

    /// <summary>
    /// True once help pages 1 and 2 have both been displayed since the last PopulateUI.
    /// </summary>
    public bool WillShowNextTabButton { get { return stillToSee.Count == 0; } }

    /// <summary>
    /// Null-tolerant wrapper: with no label, get returns null and set does nothing.
    /// </summary>
    public string ParrotHelp
    {
        get
        {
            if (parrotHelpLabel != null)
            {
                return parrotHelpLabel.text;
            }
            else
            {
                return null;
            }
        }

        set
        {
            if (parrotHelpLabel != null)
            {
                parrotHelpLabel.text = value;
            }
        }
    }



    protected override void PopulateUI()
    {
        displayedHelp = 0;

        currentChapter = DataLayer.Session.CurrentChapter;

        stillToSee = new HashSet<int>();
        // Page 0 is left out because it is the page shown first.
        stillToSee.Add(1);
        stillToSee.Add(2);

        Chapter current = MissionData.chapters[DataLayer.Instance.Difficulty].list[currentChapter];

        //cardinal points
        CardinalConfiguration[] surroundings = current.surroundings;
        // Only the first surrounding is displayed.
        if(surroundings.Length > 0)
        {
            northenSurroundingGraphic.LoadData(surroundings[0].cardId, -1);
        }

        int idCardCounter = 0;
        foreach (CardConfiguration item in current.cards)
        {
            // The counter is incremented first, so card ids in a column start at idCardCounter * 5
            // counting from 1. Example: the second configuration with quantity 3 gets ids 10 and
            // 11 for the copies and 12 for the real card.
            idCardCounter++;

            //1. Instantiate column
            RectTransform columnGraph = Instantiate(columnRef);
            CardsColumnGraphic columnGraphicRef = columnGraph.GetComponent<CardsColumnGraphic>();
            columnGraphicRef.maxRowNum = item.quantity;
            columnGraphicRef.Initialize();

            //2. fill the column

            int cardInColumnCounter = 0;

            // A quantity of 99 is a special case: only the real card is added, with no copies,
            // although maxRowNum is still set to 99.
            if(item.quantity != 99)
            {
                // This adds quantity - 1 copies with quantity 0 and the same cardId, followed by
                // the real configuration last; a quantity of 0 or 1 adds no copies.
                for (int i = 0; i < item.quantity - 1; i++)
                {
                    cardInColumnCounter++;
                    columnGraphicRef.AddCard(idCardCounter * 5 + i, new CardConfiguration { quantity = 0, cardId = item.cardId });
                }
            }


            columnGraphicRef.AddCard(idCardCounter * 5 + cardInColumnCounter, item);


            //3.. make it more fancy
            columnGraph.SetParent(cardListContentArea);
            columnGraph.localScale = Vector3.one;
            // Each later column is placed one unit further back on z.
            columnGraph.localPosition = Vector3.zero - new Vector3(0, 0, idCardCounter);
            // Negative spacing makes the cards in a column overlap.
            columnGraph.GetComponent<VerticalLayoutGroup>().spacing = -60;
            cardInColumnCounter = 0;
        }

        updateParrotHelp();
    }


    void updateParrotHelp()
    {
        // Only pages still in the set are removed, so page 0 and pages already seen leave the
        // button state unchanged.
        if (stillToSee.Count > 0 && stillToSee.Contains(displayedHelp))
        {
            Debug.Log("Seen " + displayedHelp);
            stillToSee.Remove(displayedHelp);

            if (nextTabButton != null)
            {
                nextTabButton.interactable = stillToSee.Count == 0;
            }
        }

        // Chapter 0 uses the R1 texts and other chapters use the R2R3 texts; page 1 sets no text,
        // so the label keeps its previous text.
        if (currentChapter == 0)
        {
            if (displayedHelp == 0)
            {
                ParrotHelp = LocalizationManager.LocalizedString("MSN_BOARDSETUP_SHIPFRONT_R1");
            }
            else if (displayedHelp == 2)
            {
                ParrotHelp = LocalizationManager.LocalizedString("MSN_BOARDSETUP_CARDSPLACEMENT_R1");
            }
        }
        else if (displayedHelp == 0)
        {
            ParrotHelp = LocalizationManager.LocalizedString("MSN_BOARDSETUP_SHIPFRONT_R2R3");
        }
        else if (displayedHelp == 2)
        {
            ParrotHelp = LocalizationManager.LocalizedString("MSN_BOARDSETUP_CARDSPLACEMENT_R2R3");
        }
    }

    public override void OnIsShown()
    {
        // This resets to page 0 on every show, but stillToSee keeps its contents, so pages already
        // seen stay counted until PopulateUI runs again.
        displayedHelp = 0;
        updateParrotHelp();

        if (nextTabButton != null)
        {
            nextTabButton.interactable = stillToSee.Count == 0;
        }
    }

    public override void OnWillDisappear(LazySection next)
    {
        if (nextTabButton != null)
        {
            // Leaving the tab re-enables the button whatever pages were seen.
            nextTabButton.interactable = true;
        }
    }

    public void BoardSetupHelpButtonCallback()
    {

    }

    public void NextHelp()
    {
        // Wraps forward from 2 to 0.
        displayedHelp = (displayedHelp + 1) % 3;
        updateParrotHelp();
    }

    public void PreviousHelp()
    {
        // Wraps backward from 0 to 2.
        displayedHelp--;
        if (displayedHelp < 0)
        {
            displayedHelp = 2;
        }
        updateParrotHelp();
    }

}
