/*
 * Starts loading the main scene once the attached animation stops playing, polling from Update.
 * With no Animation component, the load never starts. AsyncLoadLevel guards itself with
 * _isLoadingLevel. On the first run it initialises the shell and connection services; later runs
 * unload unused assets instead. Because _isFirstRun is static, Awake stops the animation on later
 * visits, so the load begins at once.
 */
using UnityEngine;
using System.Collections;
using RENNOVIA.Services;
using RENNOVIA.Services.Shell;

public class LoadScene : MonoBehaviour
{
    /// <summary>
    /// Static, so after the first successful run it stays false when this scene is loaded again.
    /// </summary>
    private static bool _isFirstRun = true;
    private bool _isLoadingLevel = false;
    private Animation _thisAnim = null;
    private TextMesh _errorMessage = null;

    private IEnumerator AsyncLoadLevel ()
	{
		if (_isLoadingLevel) {
			yield break;					
		}
		_isLoadingLevel = true;
		_thisAnim = null;

		AppState appState = GlobalSingletonBehaviour<AppState>.instance;

		if (_isFirstRun) {
			// Only 0 continues. -1 shows an error if the text exists and starts the quit wait, -2
			// waits 2 s and reloads scene 0, and any other value just stops.
			int loaderCode = ObbDownloader();
			if ( loaderCode == 0 )
            {
				_isFirstRun = false;
				// The asset-bundle shell and the connection check start with the app.
				ShellManager.Init();
				ConnectionChecker.Init();

				yield return new WaitForSeconds(0.2f);
			}
            else
            {
                if (loaderCode == -1) 
                {
                    if (_errorMessage != null) {

                        _errorMessage.text = "External storage is not available!";
                    }
                    StartCoroutine(WaitQuit(5));
                }
                else if (loaderCode == -2)
                {
                    yield return new WaitForSeconds(2.0f);
                    Application.LoadLevel(0);
                }
                yield break;
            }
        }
        else
        {
			Resources.UnloadUnusedAssets();
        }

        yield return new WaitForSeconds (0.2f);

		appState.LoadScene(AppSettings.instance.scene.mainIndex);
    }

    private int ObbDownloader() {
        return 0;
    }

    private IEnumerator WaitQuit (int timeToWait)
	{
		yield break;
	}

    void Awake () 
	{
		_thisAnim = null;
		_errorMessage = null;
        _isLoadingLevel = false;
        _thisAnim = GetComponent<Animation>();
		GameObject tempObj = GameObject.Find ("errorMessage");
		if (tempObj != null) {
			_errorMessage = tempObj.GetComponent<TextMesh> ();
		}
        if (!_isFirstRun && _thisAnim != null) {
            _thisAnim.Stop();
		}
	}
	
	void Update () 
	{
		if (_isLoadingLevel)
            return;
		if (_thisAnim != null && !_thisAnim.isPlaying) {
			StartCoroutine(AsyncLoadLevel());
		}
	}
}
