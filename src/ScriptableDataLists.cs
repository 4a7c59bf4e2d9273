/*
 * Serializable array wrappers for chapters and input configurations, each exposing Length over its
 * list.
 */
using UnityEngine.UI;
using System;

[Serializable]
public class ChapterList
{
	public Chapter[] list;
	
	public ChapterList()
	{
		list = new Chapter[0];
	}
	
	public ChapterList(Chapter c)
	{
		list = new [] { c };
	}
	
	public ChapterList(int chaptersCount)
	{
		// Slots start null, so each Chapter must be assigned before use.
		list = new Chapter[chaptersCount];
	}
	
	public int Length { get { return list.Length; } }
	
}

[Serializable]
public class InputConfigurationList
{
	public InputConfiguration[] list;
	
	public InputConfigurationList()
	{
		list = new InputConfiguration[0];
	}
	
	public InputConfigurationList(InputConfiguration firstElement)
	{
		list = new [] { firstElement };
	}
	
	public InputConfigurationList(int elementsCount)
	{
		// As with ChapterList, every element starts null until assigned.
		list = new InputConfiguration[elementsCount];
	}
	
	public int Length { get { return list.Length; } }
	
}
