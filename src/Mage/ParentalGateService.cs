using UnityEngine;

/// <summary>
/// The parental gate: a sum a grown-up answers before the app leaves for the store. The callback
/// runs only on the right answer.
/// </summary>
public class ParentalGateService {
    private Callback<bool> _onPassed;

    /// <summary>
    /// The two numbers to add while the gate is open.
    /// </summary>
    public int[] question { get; private set; }

    public void CreateUIView(Callback<bool> onPassed) {
        _onPassed = onPassed;
        question = new[] { Random.Range(11, 50), Random.Range(11, 50) };
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode |= MageAppUIViewMode.ParentalGateView;
    }

    /// <summary>
    /// Closes the gate; the right sum passes it.
    /// </summary>
    public void Answer(int sum) {
        if (question == null) {
            return;
        }
        bool passed = sum == question[0] + question[1];
        Callback<bool> onPassed = _onPassed;
        _onPassed = null;
        question = null;
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~MageAppUIViewMode.ParentalGateView;
        if (passed && onPassed != null) {
            onPassed(true);
        }
    }
}
