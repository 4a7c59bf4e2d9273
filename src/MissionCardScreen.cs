/*
 * Lays out the chapter's card list for the current difficulty into columns. A new column is added
 * whenever the last one reports it is full, so cards always go into the newest column.
 */
using System.Collections.Generic;
using UnityEngine;



public class MissionCardScreen : MissionScreen
{
    public ChapterCardsData cards;

    public RectTransform cardsViewRoot;
    public RectTransform columnGraphicRef;

    List<CardsColumnGraphic> columns;


    public override void InitializeSection(params GameObject[] initializationData)
    {
        base.InitializeSection(initializationData);

        columns = new List<CardsColumnGraphic>();
        // Creating one column up front means columns[columns.Count - 1] always exists, even when
        // cards is null.
        addNewColumn();

        if (cards != null)
        {
            foreach (ChapterCardsData.Card item in cards.difficulty[DataLayer.Instance.Difficulty].cardsList)
            {
                if (columns[columns.Count - 1].IsFull)
                {
                    addNewColumn();
                }
                // The first argument passed to AddCard is 0 for every card.
                columns[columns.Count - 1].AddCard(0, item.cardId, item.quantity);
            }
        }
    }

    void addNewColumn()
    {
        RectTransform newColumnRT = Instantiate(columnGraphicRef);

        newColumnRT.SetParent(cardsViewRoot);
        newColumnRT.localScale = Vector3.one;

        columns.Add(newColumnRT.GetComponent<CardsColumnGraphic>());
        columns[columns.Count - 1].Initialize();
    }

}
