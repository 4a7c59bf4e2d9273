/*
 * Stacks CardGraphic instances vertically inside one column. Each card is cloned from a template
 * and loaded. The column's height grows by each card's preferred height. Initialize must run
 * before AddCard; Start calls it only when no card list exists yet, so a caller may initialize
 * earlier.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CardsColumnGraphic : MonoBehaviour
{
    public RectTransform cardGraphicRef;

    public int maxRowNum;

    public Action<CardsDeckEnum> ShowDetailedInfoRequest;

    private RectTransform selfRT;

    private List<CardGraphic> cards;

    private float width;
    private float height;

    /// <summary>
    /// Compares for equality with maxRowNum, so a caller checks it before each add.
    /// </summary>
    public bool IsFull { get { return cards.Count == maxRowNum; } }
    public float Width { get { return width; } }
    public float Height { get { return height; } }

    void Start()
    {
        if (cards == null)
        {
            Initialize();
        }
    }

    public void Initialize()
    {
        selfRT = GetComponent<RectTransform>();
        cards = new List<CardGraphic>();
        // Width is read once from this object's LayoutElement and is not updated afterwards.
        width = GetComponent<UnityEngine.UI.LayoutElement>().preferredWidth;
    }

    public void AddCard(int zOrder, CardConfiguration cConfig)
    {
        AddCard(zOrder, cConfig.cardId, cConfig.quantity);
    }

    public void AddCard(int zOrder, CardsDeckEnum cardId, int quantity = -1)
    {
        RectTransform card = Instantiate<RectTransform>(cardGraphicRef);
        card.SetParent(selfRT);
        card.localScale = Vector3.one;
        // Only z is set, to the negated order. For example, zOrder 2 gives z = -2.
        card.localPosition = Vector3.zero + new Vector3(0, 0, -zOrder);

        cards.Add(card.GetComponent<CardGraphic>());
        cards[cards.Count - 1].LoadData(cardId, quantity);

        // Height accumulates across adds. After ForceHeight, later adds build on the forced value.
        height += card.GetComponent<UnityEngine.UI.LayoutElement>().preferredHeight;
    }

    public void ForceHeight(float fheight)
    {
        height = fheight;
    }
}
