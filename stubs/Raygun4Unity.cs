// Replacement for the Raygun4Unity crash-report client: the service can't be reached, so each report
// is built as the client would send it and appended as one JSON line to a file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Mindscape.Raygun4Unity
{
	public class RaygunMessageDetails
	{
		public string Version { get; set; }
		public string Message { get; set; }
		public string StackTrace { get; set; }
		public Dictionary<string, object> UserCustomData { get; set; } = new Dictionary<string, object>();
	}

	public class RaygunMessage
	{
		public DateTime OccurredOn { get; set; }
		public RaygunMessageDetails Details { get; set; } = new RaygunMessageDetails();
	}

	public class RaygunSendingMessageEventArgs : EventArgs
	{
		public RaygunSendingMessageEventArgs(RaygunMessage message) { Message = message; }
		public RaygunMessage Message { get; private set; }
	}

	public class RaygunClient
	{
		public static string ReportFile { get { return Path.Combine(Application.persistentDataPath, "raygun-reports.jsonl"); } }
		readonly string _apiKey;
		public RaygunClient(string apiKey) { _apiKey = apiKey; }
		public string ApplicationVersion { get; set; }
		public event EventHandler<RaygunSendingMessageEventArgs> SendingMessage;

		public void Send(string message, string stackTrace)
		{
			var report = new RaygunMessage { OccurredOn = DateTime.UtcNow };
			report.Details.Version = ApplicationVersion;
			report.Details.Message = message;
			report.Details.StackTrace = stackTrace;
			if (SendingMessage != null) { SendingMessage(this, new RaygunSendingMessageEventArgs(report)); }
			File.AppendAllText(ReportFile, JsonSerializer.Serialize(report) + "\n");
		}
	}
}
