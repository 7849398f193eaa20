/*
 * Holds one level's saved record and converts it to and from the text
 * "sceneIndex,purchased,d0,d1,...,", with one distance per index. The card constructor leaves
 * distancesTraveled null, and ToString then writes only the first two fields.
 */
using System.Collections.Generic;

public class LevelInfo
{
	public LevelInfo(LevelCard card)
	{
		this.sceneIndex = card.sceneLoader;
		this.purchased = card.purchased;
	}

	public LevelInfo(string info)
	{
		this.totalDistanceTraveled = 0;
		// ToString ends every record with a comma, so splitting "3,True,120," yields a trailing
		// empty field. That slot is marked -1 below and compacted away, leaving [120] with a total
		// of 120.
		string[] infoSplt = info.Split(',');
		this.sceneIndex = int.Parse(infoSplt[0]);
		this.purchased = bool.Parse(infoSplt[1]);
		this.distancesTraveled = new int[infoSplt.Length - 2];
		List<int> toRemove = new List<int>();
		for(int i = 2; i < infoSplt.Length; ++i)
		{
			if (!infoSplt[i].Equals(string.Empty))
			{
				this.distancesTraveled[i - 2] = int.Parse(infoSplt[i]);
				this.totalDistanceTraveled += this.distancesTraveled[i - 2];
			} else
			{
				toRemove.Add(i - 2);
			}
		}
		int[] updated = new int[this.distancesTraveled.Length - toRemove.Count];
		foreach(int remove in toRemove)
		{
			this.distancesTraveled[remove] = -1;
		}
		int offset = 0;
		for (int i = 0; i < this.distancesTraveled.Length; ++i)
		{
			if (this.distancesTraveled[i + offset] < 0)
			{
				offset++;
				continue;
			}
			updated[i] = this.distancesTraveled[i + offset];
		}
		this.distancesTraveled = updated;
	}

	public int sceneIndex { get; private set; }
	public bool purchased { get; set; }
	public int[] distancesTraveled { get; set; }
	public int totalDistanceTraveled { get; set; }

	public void updateDistance(int index, int distance)
	{
		// An index past the end grows the array to index + 1 entries, keeping old values and
		// zero-filling gaps. For example, [5,7] with index 3 and distance 9 becomes [5,7,0,9].
		if (index >= distancesTraveled.Length)
		{
			int[] newDistances = new int[distancesTraveled.Length + (index - (distancesTraveled.Length - 1))];
			for (int i = 0; i < newDistances.Length; ++i)
			{
				newDistances[i] = 0;
			}
			newDistances[index] = distance;
			bool shifting = false;
			for (int i = 0; i < newDistances.Length; ++i)
			{
				if (shifting)
				{
					if (i >= distancesTraveled.Length)
					{
						break;
					}
					newDistances[i + 1] = distancesTraveled[i];
				}else if (newDistances[i] <= 0 && i < distancesTraveled.Length)
				{
					newDistances[i] = distancesTraveled[i];
				} else
				{
					shifting = true;
				}
			}
			this.distancesTraveled = newDistances;
		} else if (distancesTraveled[index] < distance)
		{
			// Within range, only a larger distance replaces the stored one.
			distancesTraveled[index] = distance;
		}
	}

	public override string ToString()
	{
		string levelInfo = sceneIndex + ",";
		levelInfo += purchased + ",";
		if (distancesTraveled != null && distancesTraveled.Length > 0) {
			foreach (int dist in distancesTraveled)
			{
				levelInfo += dist + ",";
			}
		}
		return levelInfo;
	}
}
