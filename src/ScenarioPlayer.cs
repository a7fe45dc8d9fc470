using System.Collections.Generic;

/// <summary>
/// Values the scenarios read by name, such as "{Lang}" or "{Lett}".
/// </summary>
public static class ScenarioPlayer
{
    public static Dictionary<string, string> global_vars = new Dictionary<string, string>();
}

/// <summary>
/// Stages of a scenario; each is broadcast on the Messenger under its EventName.
/// </summary>
public static class ScenarioStages
{
    public static class Stage_End
    {
        public const string EventName = "ScenarioStages.Stage_End";
    }
}
