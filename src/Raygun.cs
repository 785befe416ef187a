/*
 * Keeps one error-reporting object alive across scene loads and forwards logged errors and
 * exceptions, tagged with the loaded level name. A message identical to the last one sent is
 * skipped.
 */
using System;
using UnityEngine;
using Mindscape.Raygun4Unity;

public class Raygun : MonoBehaviour {
    private RaygunClient _raygun;
    private string _lastError;

	void Awake() {
		// A later copy from a newly loaded scene destroys itself.
		if (FindObjectsOfType<Raygun>().Length > 1) {
			Destroy(gameObject);
		}
		else {
			DontDestroyOnLoad(gameObject);
		}
	}

    void Start() {
        _raygun = new RaygunClient("YOUR_RAYGUN_API_KEY") { ApplicationVersion = "1.0.0" };
		_raygun.SendingMessage += (sender, e) => { 
			try {
				e.Message.Details.UserCustomData.Add("LoadedLevelName", Application.loadedLevelName);
			}
			catch {}
		};
        Application.RegisterLogCallback(HandleException);
    }

    private void HandleException(string message, string stackTrace, LogType type) {
        if (type == LogType.Exception || type == LogType.Error) {
            if (message != _lastError) {
                _lastError = message;
                _raygun.Send(message, stackTrace);
            }
        }
    }
}
