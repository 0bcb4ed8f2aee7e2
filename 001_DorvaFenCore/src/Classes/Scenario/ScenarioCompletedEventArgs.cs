/*
 * Event payloads for a scenario run: a cancellable flag raised before a stage starts, a per-stage
 * result holding its starting and ending condition outcomes, and a scenario result built from
 * those stage results keyed by stage id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DorvaFen.Core.Classes.Scenario
{
	public class BeforeStageStartEventArgs : EventArgs
	{
		public bool Cancel;
	}

	public class StageCompletedEventArgs : EventArgs
	{
		public readonly bool IsStartingConditionSatisfied;
		public readonly bool IsEndingConditionSatisfied;

		public StageCompletedEventArgs(bool isStartingConditionSatisfied, bool isEndingConditionSatisfied)
		{
			IsStartingConditionSatisfied = isStartingConditionSatisfied;
			IsEndingConditionSatisfied = isEndingConditionSatisfied;
		}

		public override String ToString()
		{
			return String.Format("StartSatisfied: {0}, EndSatisfied: {1}", this.IsStartingConditionSatisfied, this.IsEndingConditionSatisfied);
		}
	}

	public class ScenarioCompletedEventArgs : EventArgs
	{
		public readonly bool IsScenarioCompletionSuccessful;
		public readonly Dictionary<int, StageCompletedEventArgs> StageCompletionDetails;

		public ScenarioCompletedEventArgs(IDictionary<int, StageCompletedEventArgs> stageCompletionDetails)
		{
			// Copies the map and then empties the caller's dictionary, so the caller can reuse it
			// for the next run; a null argument throws.
			this.StageCompletionDetails = new Dictionary<int, StageCompletedEventArgs>(stageCompletionDetails);
			stageCompletionDetails.Clear();

			// Success needs both conditions on every stage: stages {1:(true,true), 2:(true,false)}
			// give false, and an empty map gives true.
			this.IsScenarioCompletionSuccessful = this.StageCompletionDetails.All(details => details.Value.IsStartingConditionSatisfied && details.Value.IsEndingConditionSatisfied);
		}

		public override String ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(String.Format("IsCompletionSuccessful: {0}; ", this.IsScenarioCompletionSuccessful));
			foreach (var kvp in this.StageCompletionDetails)
			{
				sb.Append(String.Format("StageId:{0} - Args:{1}; ", kvp.Key, kvp.Value));
			}

			return sb.ToString();
		}
	}
}
