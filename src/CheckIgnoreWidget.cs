/*
 * Keeps a persistent debug text updated each frame with the full-content flag and three static
 * values that other code can assign.
 */
using UnityEngine.UI;
using UnityEngine;

public class CheckIgnoreWidget : MonoBehaviour
{
	public Text textForBool;
	public static int lockObjCount;
	public static bool isFullVers;
	public static int countOfFreeContent = -1;

	void Update()
	{
		textForBool.text = "Is product bought: " + Alphabets.instance.IsFullContent
            + " LockObjCount: " + lockObjCount + " isFull: " + isFullVers + " count: " + countOfFreeContent;
	}

	void Awake()
	{
		Object.DontDestroyOnLoad(gameObject);
	}
}
