/*
 * Animates a loading label while the popup is shown. A coroutine appends one dot per m_updateTime
 * interval up to five, then on the sixth tick removes the five dots that follow the
 * seven-character word.
 */
using System.Collections;
using System.Text;
using Utils;
using UnityEngine;
using UnityEngine.UI;

public class PopupLoading : sPopup
{
	[SerializeField]
	private float m_updateTime;

	[SerializeField]
	private Text loadingText;

	public override void Show()
	{
		base.Show();
		StartCoroutine(_Loading());
	}

	private IEnumerator _Loading()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("Loading");
		int time = 0;
		int maxTime = 5;
		while (true)
		{
			yield return Yielder.GetTimeYielder(m_updateTime);
			time++;
			if (time > maxTime)
			{
				time = 0;
				builder.Remove(7, maxTime);
			}
			else
			{
				builder.Append(".");
			}
			loadingText.text = builder.ToString();
		}
	}
}
