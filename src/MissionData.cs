/*
 * Mission definition asset. Its arrays are indexed by difficulty, as chapters is when the gameplay
 * scene counts chapters. GetFullRequiredCardList gathers each distinct card used by one
 * difficulty, taking chapter cards first, then chapter surroundings, then additionalProps, and can
 * merge related cards into group ids through groupedId.
 */
using UnityEngine;
#region Types1
using System;
using System.Collections.Generic;
#endregion

[CreateAssetMenu(menuName = "EvriNo/Mission/Data")]
public class MissionData : ScriptableObject
{
	public int missionIndex;

	public string title;

	[TextArea(3, 10)]
	public string story;

	public string[] objectives;
	
	public MissionStartingDamage[] damages;
	
	public int[] lifePoints;
	public int[] shipKnots;
	
	public ChapterList[] chapters;
	public InputConfigurationList[] gameEndInputs;
	
	public FameThresholds[] fameBounds;
	public Upgrades rewardUpgrade;
	
	public CardConfiguration[] additionalProps;
	
	/// <summary>
	/// Counts only the first difficulty's chapters and gives 0 when chapters or its first list is
	/// missing.
	/// </summary>
	public int ChaptersCount
	{ 
		get
		{
			if (chapters != null && chapters.Length > 0 && chapters[0].list != null)
			{
				return (chapters[0].Length);
			}
			else
				return 0;
		}
	}
	
	//return the parent folder in case of grouped art assets
	CardsDeckEnum groupedId(CardsDeckEnum cardId)
	{		
		// The bounds here are equal, so only PassagesFromRound1 itself maps to Group_Passages.
		// PirateShip1 to PirateShip6 map to Group_PirateShips, which depends on the enum declaring
		// them in that order.
		if (cardId >= CardsDeckEnum.PassagesFromRound1 && cardId <= CardsDeckEnum.PassagesFromRound1)
			return CardsDeckEnum.Group_Passages;

		if (cardId >= CardsDeckEnum.PirateShip1 && cardId <= CardsDeckEnum.PirateShip6)
			return CardsDeckEnum.Group_PirateShips;

		return cardId;
	}
	
	/// <summary>
	/// A null chapters array or a difficulty outside its range returns an empty array. The HashSet
	/// keeps each id once, in first-seen order, so six pirate ships merged under mergeCategories
	/// appear as a single Group_PirateShips entry.
	/// </summary>
	public CardsDeckEnum[] GetFullRequiredCardList(int selectedDifficulty, bool mergeCategories)
	{
		List<CardsDeckEnum> cardList = new List<CardsDeckEnum>();
		
		if (chapters != null && selectedDifficulty < chapters.Length && selectedDifficulty >= 0)
		{
			HashSet<CardsDeckEnum> pickedIdMap = new HashSet<CardsDeckEnum>();
			
			foreach (Chapter chapter in chapters[selectedDifficulty].list)
			{
				foreach (CardConfiguration config in chapter.cards)
				{
					CardsDeckEnum cardId = mergeCategories ? groupedId(config.cardId) : config.cardId;
					
					//Hack for the passages
					if (cardId == CardsDeckEnum.PassagesFromRound1 && mergeCategories)
					{
						cardId = CardsDeckEnum.Group_Passages;
					}
					
					if (!pickedIdMap.Contains(cardId)) 
					{
						pickedIdMap.Add(cardId);
						cardList.Add(cardId);
					}
				}
			}
			
			foreach (Chapter chapter in chapters[selectedDifficulty].list)
			{
				foreach (CardinalConfiguration config in chapter.surroundings) 
				{
					CardsDeckEnum cardId = mergeCategories ? groupedId(config.cardId) : config.cardId;
					
					//Hack for the passages
					if (cardId == CardsDeckEnum.PassagesFromRound1 && mergeCategories)
					{
						cardId = CardsDeckEnum.Group_Passages;
					}
					
					if (!pickedIdMap.Contains(cardId))
					{
						pickedIdMap.Add(cardId);
						cardList.Add(cardId);
					}
				}
			}
			
			// Props are added for every difficulty, after the chapter cards.
			if (additionalProps != null && additionalProps.Length > 0)
			{
				foreach (CardConfiguration config in additionalProps)
				{
					CardsDeckEnum cardId = mergeCategories ? groupedId(config.cardId) : config.cardId;
					
					//Hack for the passages
					if (cardId == CardsDeckEnum.PassagesFromRound1 && mergeCategories)
					{
						cardId = CardsDeckEnum.Group_Passages;
					}
					
					if (!pickedIdMap.Contains(cardId))
					{
						pickedIdMap.Add(cardId);
						cardList.Add(cardId);
					}
				}
			}
		}
		
		return (cardList.ToArray());
	}
}

/// <summary>
/// Serializable pair of integers.
/// </summary>
[Serializable]
public class IntTuple 
{
	public int key;
	public int val;
}
