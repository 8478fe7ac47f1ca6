// Stand-in for the Playscape SDK's Playscape.Analytics.Report: analytics events are recorded, not sent.
using System.Collections.Generic;

namespace Playscape.Analytics
{
	public class Report
	{
		public static readonly Report Instance = new Report();

		public readonly List<string> reports = new List<string>();

		public void ReportLevelStarted(string level, IDictionary<string, double> values) { Add("LevelStarted", level, values); }
		public void ReportLevelCompleted(string level, IDictionary<string, double> values) { Add("LevelCompleted", level, values); }
		public void ReportLevelFailed(string level, IDictionary<string, double> values) { Add("LevelFailed", level, values); }
		public void ReportAchievementUnlocked(string achievement, IDictionary<string, double> values) { Add("AchievementUnlocked", achievement, values); }
		public void ReportItemUnlocked(int itemId, IDictionary<string, double> values) { Add("ItemUnlocked", itemId.ToString(), values); }

		void Add(string eventName, string subject, IDictionary<string, double> values)
		{
			string s = eventName + " " + subject;
			if (values != null)
				foreach (var kv in values)
					s += " " + kv.Key + "=" + kv.Value;
			reports.Add(s);
		}
	}
}
