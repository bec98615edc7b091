using System.Collections.Generic;
using UnityEngine;

public class ScoreComparer : IComparer<Score> {
	/// <summary>
	/// Orders higher values first; the difference is cut to an int, so 5.7 and 5.2 compare equal.
	/// </summary>
	public int Compare(Score a, Score b) {
		return (int)(b.value - a.value);
	}
	
}
