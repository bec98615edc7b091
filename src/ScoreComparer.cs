using System.Collections.Generic;
using UnityEngine;

public class ScoreComparer : IComparer<Score> {
	/// <summary>
	/// Orders higher values first.
	/// </summary>
	public int Compare(Score a, Score b) {
		return b.value.CompareTo(a.value);
	}
	
}
