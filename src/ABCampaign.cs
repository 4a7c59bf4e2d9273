using System;
using UnityEngine;

[Serializable]
public class ABCampaign 
{
	public int currentMission;
	public int[] records;

	public ABCampaign()
	{
		currentMission = 0;
		records = null;
	}

    public ABCampaign(int campaignLength)
    {
        currentMission = 0;
        if (records == null)
        {
            records = new int[30];
        }
    }

    public void LoadScores()
    {
        for (int i = 0; i < records.Length; i++)
        {
            records[i] = PlayerPrefs.GetInt(i.ToString());
        }
    }
    
    public bool IsMissionPreviouslyCompleted(int index)
	{
		for(int i = 0; i < 3; i++)
		{
			if(records[index + i] > 0)
            {
				return true;
            }
        }
		return false;
	}

	public void ComputeTotalScore()
	{
        int totScore = 0;
        // for every mission (3 records each)
        for (int i = 0; i < records.Length; i+=3)
        {
            int[] difficultyScores = new int[3];

            // for every difficulty 
            for (int j = 0; j < 3; j++) { 
                // take score
                difficultyScores[j] = records[i + j];

                // if mission is completed, add the difficulty index as bonus
                if(records[i + j] > 0)
                {
                    difficultyScores[j] += j;
                }
            }

            // take max score for that mission
            totScore += Mathf.Max(difficultyScores);
        }

        DataLayer.Campaign.TotalScore = totScore * 2;
	}

	public void DeleteRecords()
	{
		for(int i = 0; i < records.Length; i++){
			records[i] = 0;

            PlayerPrefs.SetInt(i.ToString(), 0);
        }

		DataLayer.Campaign.SaveCurrentCampaign(0);
	}
	
	public bool UpdateScore(int mission, int difficulty, int score)
    {
        int index = mission * 3 + difficulty;
		if(records != null && index < records.Length)
        {
			Debug.Log("Updating score for mission " + mission + " [ prev "+records[index]+" | new " + score + " ]");
			if(score > records[index])
            {
                PlayerPrefs.SetInt(index.ToString(), score);

                if (mission == 9)
                {
                    CheckEnding();
                }

                records[index] = score;
				return true;
			}
		}
		
		return false;
	}

    public void CheckEnding()
    {
        // find if the last mission has already been completed on any difficulty

        int lastMissionBaseIndex = records.Length - 3;

        for (int i = 0; i < 3; i++)
        {
            if(records[lastMissionBaseIndex + i] != 0)
            {
                return;
            }
        }

        // the last mission is being completed for the first time, so let's say that we reached the ending!
        DataLayer.goToEnding = true;
    }

}
