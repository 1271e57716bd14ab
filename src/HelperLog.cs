/*
 * Collects Unity log messages into a colour-tagged rich-text buffer and shows it in a UI Text on
 * request. Init must run first: it creates the buffer, subscribes to the log callback and shows or
 * hides the first child according to activeLog. When activeLog is false, every entry point returns
 * at once.
 */
using UnityEngine;
using System.Text;
using System;
using UnityEngine.UI;

public class HelperLog : MonoBehaviour {
	StringBuilder builder;

	[SerializeField]private Text logText;
	[SerializeField]private GameObject logPanel;

	[SerializeField]private bool activeLog;

	public void Init(){
		builder = new StringBuilder();
		// The threaded callback can run off the main thread, so the builder is locked on each use.
		Application.logMessageReceivedThreaded += Application_logMessageReceivedThreaded;

		if (activeLog){
			transform.GetChild(0).gameObject.SetActive(true);
		}else{
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	private void Application_logMessageReceivedThreaded (string condition, string stackTrace, LogType type){
		if (!activeLog)
			return;

		// Only Log, Error and Warning are recorded; other log types, such as exceptions and
		// asserts, fall through the switch.
		switch (type){
		case LogType.Log:
			LogNormal(condition);
			break;
		case LogType.Error:
			LogError(condition, stackTrace);
			break;
		case LogType.Warning:
			LogWarning(condition);
			break;
		}
	}

	public void LogNormal(string log){
		if (!activeLog)
			return;

		lock (builder) builder.Append("<color=white>[").Append(DateTime.Now.ToString()).Append("]").Append(log).Append("</color>").AppendLine();
	}

	public void LogWarning(string log){
		if (!activeLog)
			return;

		lock (builder) builder.Append("<color=yellow>[").Append(DateTime.Now.ToString()).Append("]").Append(log).Append("</color>").AppendLine();
	}

	public void LogError(string log, string extras = ""){
		if (!activeLog)
			return;

		lock (builder) builder.Append("<color=red>[").Append(DateTime.Now.ToString()).Append("]").Append(log).Append(" - e : ").Append(extras).Append("</color>").AppendLine();
	}

	public void ShowLog(bool show){
		if (!activeLog)
			return;

		logPanel.SetActive(show);

		if (show){
			// The text is copied once when the panel is shown, so messages logged while it is open
			// appear only on the next ShowLog(true).
			lock (builder) logText.text = builder.ToString();
		}
	}
}
