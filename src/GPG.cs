/*
 * Wraps Google Play Games sign-in, achievements and leaderboards behind Q.gpg. Start activates the
 * platform and tries to sign in unless a stored flag records an earlier failed attempt. Every
 * authentication result goes through IdentificadoConExito or NoIdentificadoConExito, which keep
 * Q.identificadoGPG and that flag in step. The leaderboard methods authenticate first when needed
 * and open the UI through their Usa_ counterparts only after a successful sign-in.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GPG : MonoBehaviour {
    void Awake () {
        Q.gpg = this;
    }

    void Start() {
        IniciaGPG();

        // GetInt returns 0 for a missing key, so the first run always tries to sign in.
        if (PlayerPrefs.GetInt("YaCanceloUnaVezGPGSignIn") != 1) {
            SignInGPG();
        }
    }

    public void IniciaGPG() {
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
	}

	public  void SignInGPG() {
		// An already authenticated user skips the call, so neither handler runs and the stored
		// flag stays as it was.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) => {
				if (success){
					IdentificadoConExito ();
                }
                else{
					NoIdentificadoConExito ();
                }
			});
		}
    }

    public void SignOutGPG() {
        (Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut();
        Q.identificadoGPG = false;
    }

	public void IdentificadoConExito() {
		Q.identificadoGPG = true; 
		PlayerPrefs.SetInt("YaCanceloUnaVezGPGSignIn", 0);  //guardo en playerprefs el hecho de que NO he cancelado alguna vez y si debe salir la ventana de Sign-In en esta app
	}

	public void NoIdentificadoConExito() {
		Q.identificadoGPG = false;
		// A later leaderboard request can still sign in and set this flag back to 0.
		PlayerPrefs.SetInt("YaCanceloUnaVezGPGSignIn", 1);  //guardo en playerprefs el hecho de que SI he cancelado alguna vez y NO debe salir la ventana de Sign-In en esta app
	}






    // MÉTODOS UTILIZADOS EN SCRIPTS DEL JUEGO

    public void SubeLogro(string logroID, int cantidad) {
        // The completion result is discarded, so callers get no feedback on success or failure.
        PlayGamesPlatform.Instance.IncrementAchievement(logroID, cantidad, (bool success) => {
        });
    }

    public void SubeScore(string leaderboardID, int score) {
        Social.ReportScore(score, leaderboardID, (bool success) => {
        });
    }

    public void MostrarMarcadoresGPG() {
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    IdentificadoConExito();
                    Usa_MostrarMarcadoresGPG();
                } else {
                    NoIdentificadoConExito();
                }
            });
        } else {
            Usa_MostrarMarcadoresGPG();
        }
    }

    public void Usa_MostrarMarcadoresGPG() {
        Social.ShowLeaderboardUI();
    }

    public void MostrarMarcadorSocialGPG(string marcadorID) {
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    IdentificadoConExito();
                    Usa_MostrarMarcadorSocialGPG(marcadorID);
                } else {
                    NoIdentificadoConExito();
                }
            });
        } else {
            Usa_MostrarMarcadorSocialGPG(marcadorID);
        }
    }

    public void Usa_MostrarMarcadorSocialGPG(string marcadorID) {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(marcadorID);
    }


    public void MostrarMarcadorGPG(string marcadorID) {
        if (!Social.localUser.authenticated) {
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    IdentificadoConExito();
                    Usa_MostrarMarcadorGPG(marcadorID);
                } else {
                    NoIdentificadoConExito();
                }
            });
        } else {
            Usa_MostrarMarcadorGPG(marcadorID);
        }
    }

    public void Usa_MostrarMarcadorGPG(string marcadorID) {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(marcadorID);
    }


}
