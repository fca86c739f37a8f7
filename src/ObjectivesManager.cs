/*
 * Holds a fixed table of 10 levels by 3 objectives, filled in Awake, where the singleton is also
 * set. Each entry is a target dive angle and a required flip count packed into a string, plus a
 * player start position. Lookups take 1-based level and objective numbers and subtract one, so
 * valid inputs are 1 to 10 and 1 to 3. GetHeader and GetFlips parse the string on every call, and
 * both reuse the shared fields first, last and diff.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectivesManager : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
		instance = this;

		// Entry format: the number before 'D' is the target dive angle in degrees, and the number
		// between ',' and 'F' is the flip count.
		Objective[0, 0] = "70D,1F";
		Objective[0, 1] = "80D,0F";
		Objective[0, 2] = "90D,1F";

		// Each level repeats the same three start positions, one per objective.
		playerPosition[0, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[0, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[0, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[1, 0] = "90D,1F";
		Objective[1, 1] = "80D,1F";
		Objective[1, 2] = "70D,0F";

		playerPosition[1, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[1, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[1, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[2, 0] = "50D,1F";
		Objective[2, 1] = "100D,1F";
		Objective[2, 2] = "120D,2F";

		playerPosition[2, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[2, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[2, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[3, 0] = "30D,1F";
		Objective[3, 1] = "50D,2F";
		Objective[3, 2] = "20D,1F";

		playerPosition[3, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[3, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[3, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[4, 0] = "130D,1F";
		Objective[4, 1] = "130D,1F";
		Objective[4, 2] = "50D,2F";

		playerPosition[4, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[4, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[4, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[5, 0] = "40D,1F";
		Objective[5, 1] = "90D,1F";
		Objective[5, 2] = "50D,2F";

		playerPosition[5, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[5, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[5, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[6, 0] = "125D,1F";
		Objective[6, 1] = "85D,1F";
		Objective[6, 2] = "65D,2F";

		playerPosition[6, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[6, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[6, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[7, 0] = "110D,1F";
		Objective[7, 1] = "90D,1F";
		Objective[7, 2] = "30D,2F";

		playerPosition[7, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[7, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[7, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[8, 0] = "70D,1F";
		Objective[8, 1] = "80D,1F";
		Objective[8, 2] = "90D,2F";

		playerPosition[8, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[8, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[8, 2] = new Vector3(-0.52f, 11.71f, -5.29f);

		Objective[9, 0] = "30D,1F";
		Objective[9, 1] = "50D,1F";
		Objective[9, 2] = "20D,2F";

		playerPosition[9, 0] = new Vector3(0.74f, 6.03f, -5.29f);
		playerPosition[9, 1] = new Vector3(0.11f, 8.64f, -4.43f);
		playerPosition[9, 2] = new Vector3(-0.52f, 11.71f, -5.29f);
	}

	private static ObjectivesManager instance;
	public static ObjectivesManager Instance
	{
		get
		{
			return instance;
		}
	}

	int first, last, diff;
	string headerDegree, flipCount;

	/// <summary>
	/// Both tables are sized 10 by 3 to match the entries filled in Awake.
	/// </summary>
	string[,] Objective = new string [10, 3];
	Vector3 [,] playerPosition = new Vector3[10, 3];

	public Vector3 GetPlayerPosition (int levelNumber, int objectiveNumber)
	{
		levelNumber--;
		objectiveNumber--;
		return playerPosition[levelNumber, objectiveNumber];
	}

	/// <summary>
	/// Cuts everything from 'D' to the end and parses what is left: for "120D,2F", first is 3 and
	/// diff is 4, so "120" remains and 120 is returned.
	/// </summary>
	public int GetHeader(int levelNumber, int objectiveNumber)
	{
		levelNumber--;
		objectiveNumber--;
		headerDegree = Objective[levelNumber, objectiveNumber];
		first = headerDegree.IndexOf('D');
		last = headerDegree.Length;
		diff = last - first;
		headerDegree = headerDegree.Remove(first, diff);
		return int.Parse(headerDegree);
	}

	/// <summary>
	/// Drops the text up to and including the comma, then the trailing 'F': "120D,2F" becomes "2F",
	/// then "2", and 2 is returned.
	/// </summary>
	public int GetFlips(int levelNumber, int objectiveNumber)
	{
		levelNumber--;
		objectiveNumber--;

		flipCount = Objective[levelNumber, objectiveNumber];

		first = 0;
		last = flipCount.IndexOf(',');
		diff = last - first + 1;
		flipCount = flipCount.Remove(first, diff);

		first = flipCount.IndexOf('F');
		last = flipCount.Length - 1;
		flipCount = flipCount.Remove(first, last);

		return int.Parse(flipCount);
	}
}
