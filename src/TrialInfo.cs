using System;

/// Name (also the trial's scene name) and description shown on a trial page.
[Serializable]
public class TrialInfo
{
	public string TrialName;
	public string TrialDescription;
}
