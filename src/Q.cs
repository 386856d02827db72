/*
 * Holds global static state shared across scenes: settings, purchase and sign-in flags, and
 * references to the components that each register themselves here in their own Awake.
 */
using UnityEngine;

public class Q : MonoBehaviour {
	/// <summary>
	/// Reset loads this from PlayerPrefs and adds one per launch, so it is 1 on the first run.
	/// </summary>
	public static int appUsos;

	public static bool debug;
	public static bool dev;

	public static bool sonidoOn = true;
	public static bool musicaOn = true;
	public static float musicaVol = 1.0f;

	public static int idioma;

	public static bool identificado = false;
	public static bool identificadoGPG = false;
	public static bool enPubli;

	public static int monedas;

	public static bool noAds_Buyed;
	public static bool premium_Buyed;

	public static bool enTuto;
	public static bool enMenu;

	public static AudioListener audioListener;

	public static AudioSource musicaGameAS;
	public static AudioSource musicaMenuAS;

	public static FF ff;
	public static Publi publi;
	public static RateUs rateUs;
	public static GPG gpg;
	public static Reset reset;
	public static QTween qTween;

}
