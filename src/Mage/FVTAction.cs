/// <summary>
/// Actions of the full-version tracking when the full app is installed.
/// </summary>
public enum FVTAction {
    CreateUIView
}
