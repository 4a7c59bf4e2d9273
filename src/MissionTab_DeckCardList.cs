/*
 * Lists the cards required by the mission at the current difficulty in three areas: basic cards,
 * upgrades and tokens. PopulateUI sorts the cards by enum range, then each loader builds columns
 * in its own area. The upgrade and token areas are hidden when they have nothing to show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MissionTab_DeckCardList : ABMissionScreen
{
    [Serializable]
    public class Content
    {
        public RectTransform viewport;
        public RectTransform root;
        public RectTransform columnRef;
    }

    /// <summary>
    /// Index 0 holds basic cards, index 1 upgrades and index 2 tokens, so at least three entries
    /// are needed.
    /// </summary>
    public Content[] contents;
    public int maxRowPerColumn = 1;


    protected override void PopulateUI()
    {
        CardsDeckEnum[] cardList = MissionData.GetFullRequiredCardList(DataLayer.Instance.Difficulty, true);

        List<CardsDeckEnum> basic = new List<CardsDeckEnum>();
        List<CardsDeckEnum> upgrades = new List<CardsDeckEnum>();
        List<CardsDeckEnum> tokens = new List<CardsDeckEnum>();

        foreach (CardsDeckEnum item in cardList)
        {
            // Sorting relies on enum order: values below Token_Rest are basic, Token_Rest up to
            // Upgrade_Berth are tokens, and Upgrade_Berth through Ship_Sail are upgrades. Anything
            // after Ship_Sail falls back to basic.
            if(item < CardsDeckEnum.Token_Rest)
            {
                basic.Add(item);
            }
            else if(item >= CardsDeckEnum.Token_Rest && item < CardsDeckEnum.Upgrade_Berth)
            {
                tokens.Add(item);
            }
            else if(item >= CardsDeckEnum.Upgrade_Berth && item <= CardsDeckEnum.Ship_Sail)
            {
                upgrades.Add(item);
            }
            else
            {
                basic.Add(item);
            }
        }

        //parte di sotto..
        loadCards(basic, (upgrades.Count > 0 || tokens.Count > 0) ? 2 : 3);
        loadUpgrades(upgrades);
        loadTokens(tokens);
    }



    void loadCards(List<CardsDeckEnum> cardList, int basicColumnNum)
    {
        int colNum = basicColumnNum;
        // Rows are ceil(count / columns), and one extra column is added if that exceeds 6.
        // Example: 14 cards over 2 columns needs 7 rows, so 3 columns of ceil(14/3) = 5 are used.
        // Only one column is ever added, so 20 cards still need 7 rows.
        int rowPerColumn = (int)Mathf.Ceil((float)cardList.Count / colNum);

        if(rowPerColumn > 6)
        {
            colNum++;
            rowPerColumn = (int)Mathf.Ceil((float)cardList.Count / colNum);
        }

        int actuallyAddedCounter = 0;

        // Every column is created even when the cards run out; an empty list gives columns with 0
        // rows.
        for (int i = 0; i < colNum; i++)
        {
            RectTransform newColumnRT = Instantiate(contents[0].columnRef);
            CardsColumnGraphic newColumn = newColumnRT.GetComponent<CardsColumnGraphic>();
            newColumn.maxRowNum = rowPerColumn;
            newColumn.Initialize();

            for (int j = 0; j < rowPerColumn && actuallyAddedCounter < cardList.Count; j++, actuallyAddedCounter++)
            {
                // The index passed here is the running count across all columns, whereas upgrades
                // and tokens pass j, the row within the column.
                newColumn.AddCard(actuallyAddedCounter, cardList[actuallyAddedCounter], -1);
            }

            newColumnRT.SetParent(contents[0].root);
            newColumnRT.localScale = Vector3.one;
            // Each later column is placed one unit further back on z.
            newColumnRT.localPosition = new Vector3(0, 0, -i);
        }
    }


    void loadUpgrades(List<CardsDeckEnum> upgradesList)
    {
        if(upgradesList.Count == 0)
        {
            contents[1].viewport.gameObject.SetActive(false);
            return;
        }

        contents[1].viewport.gameObject.SetActive(true);

        // A single column of six rows; upgrades after the sixth are not added.
        int colNum = 1;
        int rowPerColumn = 6;

        int actuallyAddedCounter = 0;

        for (int i = 0; i < colNum; i++)
        {
            RectTransform newColumnRT = Instantiate(contents[1].columnRef);
            CardsColumnGraphic newColumn = newColumnRT.GetComponent<CardsColumnGraphic>();
            newColumn.maxRowNum = rowPerColumn;
            newColumn.Initialize();

            for (int j = 0; j < rowPerColumn && actuallyAddedCounter < upgradesList.Count; j++, actuallyAddedCounter++)
            {
                newColumn.AddCard(j, upgradesList[actuallyAddedCounter], -1);
            }

            newColumnRT.SetParent(contents[1].root);
            newColumnRT.localScale = Vector3.one;
            newColumnRT.localPosition = Vector3.zero;
        }
    }


    void loadTokens(List<CardsDeckEnum> tokenList)
    {
        if (tokenList.Count == 0)
        {
            contents[2].viewport.gameObject.SetActive(false);
            return;
        }

        contents[2].viewport.gameObject.SetActive(true);

        // Same single six-row column as upgrades; tokens after the sixth are not added.
        int colNum = 1;
        int rowPerColumn = 6;

        int actuallyAddedCounter = 0;

        for (int i = 0; i < colNum; i++)
        {
            RectTransform newColumnRT = Instantiate(contents[2].columnRef);
            CardsColumnGraphic newColumn = newColumnRT.GetComponent<CardsColumnGraphic>();
            newColumn.maxRowNum = rowPerColumn;
            newColumn.Initialize();

            for (int j = 0; j < rowPerColumn && actuallyAddedCounter < tokenList.Count; j++, actuallyAddedCounter++)
            {
                newColumn.AddCard(j, tokenList[actuallyAddedCounter], -1);
            }

            newColumnRT.SetParent(contents[2].root);
            newColumnRT.localScale = Vector3.one;
            newColumnRT.localPosition = Vector3.zero;
        }
    }



}
