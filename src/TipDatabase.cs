/*
 * Holds tips and returns one picked at random; an empty array throws.
 */
using UnityEngine;

public class TipDatabase : MonoBehaviour
{
	[TextArea]
	[SerializeField] private string[] tips;

	public string GetRandomTip()
	{
		return tips[UnityEngine.Random.Range(0, tips.Length)];
	}
}
